/*
 * Hosts the friend tabs. Each SubStruct pairs a tab button with a FriendSubPanel. ShowUI passes
 * the tab to open inside a UIRequest_FriendPanel; when the panel is shown, each button's
 * visibility is decided by its tab type, and the requested tab is selected only if its button is
 * visible. Choosing a tab opens that sub panel behind a loading mask and closes every other one,
 * and hiding the panel closes them all. A badge object is shown whenever FriendData reports
 * pending friend checks.
 */
using UnityEngine;
using System.Collections;
using Cyrevio.UI;
using HeavyDutyInspector;
using DG.Tweening;
using Common.Data;
using Engine.GameDatas;


public class UIRequest_FriendPanel : UIRequest
{
    public UIRequest_FriendPanel(FriendPanel.SubPanelType type)
    {
        // The single entry becomes showData[0], which ImplementReadyShow casts back to
        // SubPanelType.
        ShowData = new object[] { type };
    }

    public override string Path
    {
        get { return "prefabs/UI/FriendPanel/FriendPanel"; }
    }
}

public class FriendPanel : UIPanel
{
	public enum SubPanelType
	{
	    List,
	    FBList,
	    Invite,
	    Check,
	    PopularizeCode, 
	    PopularizeSystem,
	    GetBonusList
	}

    [Comment("待確認提示", CommentType.Info)]
    public GameObject CheckPointObj;

    [Comment("子介面", CommentType.Info)]
    [SerializeField]
    SubStruct[] _subPanels;
    /// <summary>
    /// Links a tab type to the button that selects it and the sub panel it opens.
    /// </summary>
    [System.Serializable]
    public struct SubStruct
    {
        public SubPanelType Type;
        public TabButton Button;
        public FriendSubPanel Panel;
    }

    protected override void ImplementAwake()
    {
        FriendData.Event.AddCallback(UpdateFriendType.CheckState, UpdateCheckPoint);
    }

    protected override IEnumerator ImplementReadyShow(object[] showData)
    {
        // If the requested tab's button was hidden by the rules below, no button is turned on by
        // this loop.
        var type = (SubPanelType)showData[0];
        foreach (var s in _subPanels)
        {
            switch (s.Type)
            {
                case SubPanelType.PopularizeSystem:
                    // The PopularizeSystem tab is shown only when PopularizeData reports at least
                    // one member.
                    s.Button.gameObject.SetActive(GameDatasManager.Get<PopularizeData>().GetMemberNum() > 0);
                    break;
                case SubPanelType.PopularizeCode:
                    s.Button.gameObject.SetActive(IsIncludePopularizeCode());
                    break;
                case SubPanelType.GetBonusList:
                    // The GetBonusList tab button is always hidden here.
                    s.Button.gameObject.SetActive(false);
                    break;
                default:
                    s.Button.gameObject.SetActive(true);
                    break;
            }

            if (s.Type == type && s.Button.gameObject.activeSelf)
            {
                s.Button.IsOn = true;
            }
        }

        UpdateCheckPoint();
        
        yield return null;
    }

    protected override IEnumerator ImplementHide(object[] hideData)
    {
        // Every button is cleared and every sub panel closed, so the next show starts with no tab
        // selected.
        foreach (var s in _subPanels)
        {
            s.Button.IsOn = false;
            s.Panel.Close();
        }

        yield break;
    }

    protected override void ImplementDestroy()
    {
        base.ImplementDestroy();
        FriendData.Event.RemoveCallback(UpdateFriendType.CheckState, UpdateCheckPoint);
    }

    #region 實作部份

    // 推廣系統是否顯示
    public static bool IsIncludePopularizeCode()
    {
        // 取得資訊
        PopularizeData myPopularizeData = GameDatasManager.Get<PopularizeData>();

        // 我沒有推廣碼 && 我有剩餘解鎖時間 (我是體驗用戶)
        if (!myPopularizeData.IsDone && myPopularizeData.Time > 0)
        {
            // True only when PopularizeData is not marked done and still has time above zero; in
            // every other case the code tab stays hidden.
            return true;
        }

        // 不管如何都不顯示
        return false;
    }



    /// <summary>
    /// Also used as the CheckState event callback, so param is ignored.
    /// </summary>
    void UpdateCheckPoint(object[] param = null)
    {
        var count = GameDatasManager.Get<FriendData>().GetFriendCheckNum();
        CheckPointObj.SetActive(count > 0);
    }

    #endregion

    #region 按鈕
    public void OnClick_Cancel()
    {
        Close();
    }

    /// <summary>
    /// Compares each entry's button to the clicked one: the match gets the mask, then Open, then
    /// mask removal, run one after another; every other entry is closed at once.
    /// </summary>
    public void OnClick_ChangeType(TabButton button)
    {
        foreach (var s in _subPanels)
        {
            if (s.Button == button)
            {
                // 這邊要先開啟遮罩
                CoroutineV2.Serial(
                    CoroutineV2.Action(() => MainControl.Instance.ShowMask(MainControl.MaskType.DelayLoad), 0),

                    // 開啟
                    s.Panel.Open(),

                    CoroutineV2.Action(() => MainControl.Instance.HideMask(MainControl.MaskType.DelayLoad), 0)

                    ).Start();
            }
            else
            {
                s.Panel.Close();
            }
        }
    }

    #endregion

    public static Coroutine ShowUI(GameObject parent, SubPanelType type)
    {
        var request = new UIRequest_FriendPanel(type);
        request.IsRecovery = true;
        return CoroutineV2.Single(UIManager.Instance.CreateThenShow(parent, request, null)).Start(null);
    }
}
