using Common.Data;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 紅利記錄物件
/// </summary>
public class GiftRecordListObj : MonoBehaviour
{
  #region 界面變數

  /// <summary>
  /// 時間
  /// </summary>
  [HeavyDutyInspector.Comment("時間")]
  public Text UITime;

  /// <summary>
  /// 名稱
  /// </summary>
  [HeavyDutyInspector.Comment("名稱")]
  public Text UIName;

  /// <summary>
  /// 花費
  /// </summary>
  [HeavyDutyInspector.Comment("花費")]
  public Text UIPay;
  #endregion

  /// <summary>
  /// 設置數據
  /// </summary>
  public void SetData(SingleRecordData data)
  {
    // Values are copied as text, so data must not be null.
    this.UITime.text = data.Time;
    this.UIName.text = data.Name;
    this.UIPay.text = data.Pay;
  }
}
