/*
 * Hosts the gift tabs, each a sub-panel, and a label showing contribution points. ShowUI sends a
 * request to the server and creates the panel with a UIRequest_GiftPanel that stores the chosen
 * SubPanelType as its show data. ImplementReadyShow casts showData[0] back to that type. It hides
 * every sub-panel, turns on the matching tab and remembers it, and ImplementShow then opens that
 * sub-panel with animation. Tab clicks open the clicked sub-panel without animation behind a
 * delay-load mask and close the others. The label follows contribution events, subscribed in
 * ImplementAwake and removed in ImplementDestroy.
 */
using Common.Resource;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// GiftPanel
/// </summary>
public class GiftPanel : UIPanel
{
  /// <summary>
  /// 子介面類型
  /// </summary>
  public enum SubPanelType
  {
    /// <summary>
    /// 物品選擇
    /// </summary>
    Item,

    /// <summary>
    /// 獲得記錄
    /// </summary>
    Record
  }

  /// <summary>
  /// 紅利點數
  /// </summary>
  [HeavyDutyInspector.Comment("紅利點數")]
  public Text UIContribution;

  /// <summary>
  /// 子介面
  /// </summary>
  [HeavyDutyInspector.Comment("子介面")]
  [SerializeField]
  private SubStruct[] _subPanels;

  /// <summary>
  /// 優先開啟的獎勵列表
  /// </summary>
  private SubStruct _firstPanel;

  /// <summary>
  /// 子介面結構描述
  /// </summary>
  [Serializable]
  public class SubStruct
  {
    /// <summary>
    /// Type is matched against the requested type, Button is compared with the clicked tab, and
    /// Panel is opened or closed.
    /// </summary>
    public SubPanelType Type;
    public Cyrevio.UI.TabButton Button;
    public GiftSubPanel Panel;
  }

  /// <summary>
  /// 訂閱點數改變事件
  /// </summary>
  protected override void ImplementAwake()
  {
    base.ImplementAwake();

    // The callback receives the new contribution total in param[0]; ImplementDestroy removes it
    // again.
    CSResource.Event.AddCallback(ResourceItemType.Contribution, this.UpdateContribution);
  }

  /// <summary>
  /// Panel 準備顯示流程
  /// </summary>
  /// <param name="showData">介面資料</param>
  protected override IEnumerator ImplementReadyShow(object[] showData)
  {
    // showData[0] must hold a SubPanelType, as UIRequest_GiftPanel supplies it.
    SubPanelType type = (SubPanelType)showData[0];
    foreach (SubStruct item in this._subPanels)
    {
      // Every tab is turned off and every sub-panel hidden, so only the matching entry ends up on.
      item.Button.IsOnWithoutDispatchEvent = false;
      item.Panel.gameObject.SetActive(false);
      if (item.Type == type)
      {
        // If no entry matches, _firstPanel keeps its previous value and no tab is turned on.
        this._firstPanel = item;
        this._firstPanel.Button.IsOnWithoutDispatchEvent = true;
      }
    }

    // The starting value comes from UserData, formatted with thousands commas; later changes
    // arrive through UpdateContribution.
    this.UIContribution.text = NumberExtension.ExFormatNumberWithComma(Engine.GameDatas.GameDatasManager.Get<Common.Data.UserData>().Contribution);

    yield break;
  }

  protected override IEnumerator ImplementShow()
  {
    if (this._firstPanel != null)
    {
      // The open is started rather than yielded, so ImplementShow finishes while the sub-panel may
      // still be loading data.
      CoroutineV2.Single(this._firstPanel.Panel.Open(true)).Start();
    }
    // Cleared so that a later show cannot reopen a stale sub-panel.
    this._firstPanel = null;

    yield break;
  }

  /// <summary>
  /// 此 Panel 被 Destroy 時會呼叫的流程
  /// </summary>
  protected override void ImplementDestroy()
  {
    base.ImplementDestroy();

    CSResource.Event.RemoveCallback(ResourceItemType.Contribution, this.UpdateContribution);
  }

  public void UpdateContribution(object[] param = null)
  {
    // param[0] is expected to hold the new total as a boxed int.
    int Contribution = (int)param[0];
    this.UIContribution.text = NumberExtension.ExFormatNumberWithComma(Contribution);
  }

  /// <summary>
  /// 關閉
  /// </summary>
  public void OnClick_Cancel()
  {
    this.Close();
  }

  /// <summary>
  /// 切換類型
  /// </summary>
  public void OnClick_ChangeType(Cyrevio.UI.TabButton button)
  {
    foreach (SubStruct item in this._subPanels)
    {
      if (item.Button == button)
      {
        // The three steps run in order: the mask goes up, the sub-panel's Open runs (including any
        // data reload), then the mask comes down. Clicking the tab that is already open runs Open
        // again.
        CoroutineV2.Serial(new IEnumerator[] {
          CoroutineV2.Action(() => { MainControl.Instance.ShowMask(MainControl.MaskType.DelayLoad); }, 0.0f),
          item.Panel.Open(false),
          CoroutineV2.Action(() => { MainControl.Instance.HideMask(MainControl.MaskType.DelayLoad); }, 0.0f)
        }).Start();
      }
      else
      {
        item.Panel.Close();
      }
    }
  }

  /// <summary>
  /// 臨時用的開啟點
  /// </summary>
  public static Coroutine ShowUI(GameObject parent, SubPanelType type)
  {
    // 啟動紅利兌換界面取代原有的標記
    Common.Net.CasinoRequest req = new Common.Net.Ftue_SetRequest(Common.Net.Ftue_SetRequest.FtueType.ClickExchange);
    // The request is sent without waiting for a reply before the UI is created.
    EngineU5.NetManagerV2.NetManager<Common.Net.Internal.CasinoConnector, Common.Net.CasinoRequest, Common.Net.CasinoResponse>.Send(req);

    UIRequest_GiftPanel uiRequest = new UIRequest_GiftPanel(type);
    // Returns the Unity Coroutine so a caller can yield until the panel has been created and
    // shown.
    return CoroutineV2.Single(UIManager.Instance.CreateThenShow(parent, uiRequest)).Start();
  }
}
