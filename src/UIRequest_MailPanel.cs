using Common.Data;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// UIRequest
/// </summary>
public class UIRequest_MailPanel : UIRequest
{
  /// <summary>
  /// 物件 Path
  /// </summary>
  public override string Path { get { return "prefabs/UI/Mail/MailPanel"; } }

  /// <summary>
  /// 建構子
  /// </summary>
  public UIRequest_MailPanel(List<SingleMailData> datas)
  {
    // The whole list is passed as the single element of ShowData.
    this.ShowData = new object[] { datas };
  }
}
