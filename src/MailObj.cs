/*
 * Displays one mail entry with its title, date, type icon, new and expired badges, an area that
 * can be grayed out and a selection frame. Awake loads two disable materials from Resources, sorts
 * the Graphic components under GrayBlock into text and non-text lists, and subscribes to the
 * MailEvent state and select events; OnDestroy unsubscribes. SetData stores the mail, then runs
 * UpdateState with the mail's own ID and UpdateSelect with null, which clears the selection. Both
 * handlers do nothing until Data is set, and they compare the ID carried in param[0] with this
 * mail's ID. OnClick passes the mail upward to a parent handler.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 信件物件
/// </summary>
public class MailObj : MonoBehaviour
{
  /// <summary>
  /// 信件圖片
  /// </summary>
  [HeavyDutyInspector.Comment("信件圖示")]
  public Image UIImg;

  /// <summary>
  /// 標題
  /// </summary>
  [HeavyDutyInspector.Comment("標題")]
  public Text UITitle;

  /// <summary>
  /// 寄件時間
  /// </summary>
  [HeavyDutyInspector.Comment("寄送時間")]
  public Text UIDate;

  /// <summary>
  /// 新的郵件
  /// </summary>
  [HeavyDutyInspector.Comment("新的信件標誌")]
  public GameObject NewObj;

  /// <summary>
  /// 過期
  /// </summary>
  [HeavyDutyInspector.Comment("過期信件標誌")]
  public GameObject ExpiredObj;

  /// <summary>
  /// 灰階區
  /// </summary>
  [HeavyDutyInspector.Comment("會變灰階的區域")]
  public GameObject GrayBlock;

  /// <summary>
  /// 信件選中
  /// </summary>
  [HeavyDutyInspector.Comment("選中框")]
  public GameObject SelectBlockObj;

  /// <summary>
  /// 圖片使用的特效
  /// </summary>
  private Material _imageDisableMaterial;

  /// <summary>
  /// 字型使用的特效
  /// </summary>
  private Material _textDisableMaterial;

  /// <summary>
  /// 信件資料
  /// </summary>
  public Common.Data.SingleMailData Data { get; private set; }

  /// <summary>
  /// 圖片清單
  /// </summary>
  private System.Collections.Generic.List<Graphic> _graphics = new System.Collections.Generic.List<Graphic>();

  /// <summary>
  /// 文字清單
  /// </summary>
  private System.Collections.Generic.List<Text> _texts = new System.Collections.Generic.List<Text>();

  /// <summary>
  /// 初始化
  /// </summary>
  private void Awake()
  {
    // Resources.Load returns null when the asset is missing, and as leaves null for a
    // non-Material; either way the gray states would then assign no material.
    this._imageDisableMaterial = Resources.Load("CommonButtonImageDisable", typeof(Material)) as Material;
    this._textDisableMaterial = Resources.Load("CommonButtonFontDisable", typeof(Material)) as Material;

    this._graphics.Clear();
    this._texts.Clear();
    // The children are collected once here, so graphics added under GrayBlock later are never
    // grayed. By default GetComponentsInChildren skips inactive children and includes GrayBlock
    // itself.
    foreach (Graphic item in this.GrayBlock.GetComponentsInChildren<Graphic>())
    {
      // Text is kept separate because it takes its own disable material.
      if (item is Text)
      {
        this._texts.Add((Text)item);
      }
      else
      {
        this._graphics.Add(item);
      }
    }

    // 訂閱 ( 信件狀態更新事件, 更新信件狀態 )
    Common.Data.MailData.MailEvent.AddCallback(Common.Data.UpdateMailType.State, this.UpdateState);

    // 訂閱 ( 信件選中更新事件, 信件選中 )
    Common.Data.MailData.MailEvent.AddCallback(Common.Data.UpdateMailType.Select, this.UpdateSelect);
  }

  /// <summary>
  /// 結束
  /// </summary>
  private void OnDestroy()
  {
    // 取消訂閱 ( 信件狀態更新事件, 更新信件狀態 )
    Common.Data.MailData.MailEvent.RemoveCallback(Common.Data.UpdateMailType.State, this.UpdateState);

    // 取消訂閱 ( 信件選中更新事件, 信件選中 )
    Common.Data.MailData.MailEvent.RemoveCallback(Common.Data.UpdateMailType.Select, this.UpdateSelect);
  }

  /// <summary>
  /// 設置郵件標題
  /// </summary>
  public void SetData(Common.Data.SingleMailData data)
  {
    // 設置資料
    this.Data = data;

    // 設置標題
    this.UITitle.text = this.Data.TitleStr;

    // 設置日期
    this.UIDate.text = this.Data.DateStr;

    // 更新狀態
    this.UpdateState(new object[] { this.Data.ID });

    // 更新信件 UI 選中狀態
    this.UpdateSelect(null);
  }

  /// <summary>
  /// 設定是否已讀信件
  /// </summary>
  private void ChangeIcon(bool isRead)
  {
    // Mail types other than Normal and Award leave the icon unchanged.
    switch (this.Data.Type)
    {
      case Common.Data.SingleMailData.MailType.Normal:
        MainControl.Instance.MainSourceManager.Mail.Set(this.UIImg, isRead);
        break;

      case Common.Data.SingleMailData.MailType.Award:
        MainControl.Instance.MainSourceManager.Treasure.Set(this.UIImg, isRead);
        break;
    }
  }

  /// <summary>
  /// 設置信件選中
  /// </summary>
  public void SetSelect(bool value)
  {
    this.SelectBlockObj.SetActive(value);
  }

  ///<summary>
  /// 更新信件狀態
  ///</summary>
  private void UpdateState(object[] param)
  {
    // 當確認 Data 存在時
    if (this.Data != null)
    {
      // 比對目前顯示的信件是否為要更行的信件
      int id = (int)param[0];
      // Every mail entry receives every state event; this check makes only the entry showing that
      // mail react.
      if (id == this.Data.ID)
      {
        // 依據信件狀態顯示
        switch (this.Data.StateType)
        {
          // 未讀狀態
          case Common.Data.SingleMailData.MailStateType.NoRead:
            this.ChangeIcon(false);
            this.NewObj.SetActive(true);
            this.ExpiredObj.SetActive(false);
            // A null material returns each graphic to its default rendering, undoing the gray
            // look.
            this._graphics.ForEach(x => x.material = null);
            this._texts.ForEach(x => x.material = null);
            break;

          case Common.Data.SingleMailData.MailStateType.Read:
            this.ChangeIcon(true);
            this.NewObj.SetActive(false);
            this.ExpiredObj.SetActive(false);
            // Read mail stays listed but is grayed out.
            this._graphics.ForEach(x => x.material = this._imageDisableMaterial);
            this._texts.ForEach(x => x.material = this._textDisableMaterial);
            break;

          // 過時
          case Common.Data.SingleMailData.MailStateType.Timeout:
            // Timeout does not call ChangeIcon, so the icon stays as it was last set.
            this.NewObj.SetActive(false);
            this.ExpiredObj.SetActive(true);
            this._graphics.ForEach(x => x.material = this._imageDisableMaterial);
            this._texts.ForEach(x => x.material = this._textDisableMaterial);
            break;
        }
      }
    }
  }

  /// <summary>
  /// 更新信件選中
  /// </summary>
  private void UpdateSelect(object[] param)
  {
    // 當確認 Data 存在時
    if (this.Data != null)
    {
      // A null param, as SetData passes, clears the selection. Otherwise only the entry whose ID
      // matches turns on, so selecting one mail deselects all the others.
      if (param != null)
      {
        this.SetSelect((int)param[0] == this.Data.ID);
      }
      else
      {
        this.SetSelect(false);
      }
    }
  }

  /// <summary>
  /// 點下按鈕
  /// </summary>
  public void OnClick()
  {
    // DontRequireReceiver means no error is raised if no parent handles the message. The mail is
    // wrapped in an object array as the single parameter.
    this.SendMessageUpwards("OnResultMessage_ClickMail", new object[] { this.Data }, SendMessageOptions.DontRequireReceiver);
  }
}
