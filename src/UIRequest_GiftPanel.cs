using Common.Data;
using UnityEngine;

/// <summary>
/// UIRequest
/// </summary>
public class UIRequest_GiftPanel : UIRequest
{
  /// <summary>
  /// 物件 Path
  /// </summary>
  public override string Path { get { return "prefabs/UI/Gift/GiftPanel"; } }

  /// <summary>
  /// 建構子
  /// </summary>
  public UIRequest_GiftPanel(GiftPanel.SubPanelType type)
  {
    // GiftPanel reads showData[0] as the SubPanelType, so the type must stay first.
    this.ShowData = new object[] { type };
  }
}
