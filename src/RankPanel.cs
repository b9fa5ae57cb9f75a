/*
 * UIRequest_RankPanel supplies the prefab path, and ShowUI creates the panel with IsRecovery set.
 * RankPanel caches the shared RankData when it wakes. On show it fetches network data if none is
 * held, marks the tab for NowType, and switches between the this-week and the other content. It
 * then fills the player's own row, sizes the matching list and sets the title. A tab click changes
 * NowType in RankData, stops both lists scrolling and runs the show step again. Each list calls
 * its row method for every visible row, and that method reads OtherData[NowType].
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Common;
using UnityEngine.UI;
using Common.Data;
using Engine.GameDatas;
using Common.Settings;
using Cyrevio.UI;

public class UIRequest_RankPanel : UIRequest
{
    public UIRequest_RankPanel()
    {
        ShowData = new object[] { };
    }
    public override string Path
    {
        get
        {
            return "prefabs/UI/Rank/RankPanel";
        }
    }
}

/// <summary>
/// Serializable so the Inspector can assign its fields. SetData shows the name, flag and head
/// image, and Hide hides those plus the Facebook head.
/// </summary>
[Serializable]
public class TopThreeUI
{
    [HeavyDutyInspector.Comment("玩家頭像", HeavyDutyInspector.CommentType.Info)]
    public Image ImgHead;
    [HeavyDutyInspector.Comment("FB好友頭像", HeavyDutyInspector.CommentType.Info)]
    public RawImage UIFBHead;
    [HeavyDutyInspector.Comment("玩家名稱", HeavyDutyInspector.CommentType.Info)]
    public Text TxName;
    [HeavyDutyInspector.Comment("國家", HeavyDutyInspector.CommentType.Info)]
    public Image UIFlag;

    public void SetData(string str,CountryType type)
    {
        TxName.text = str;
        MainControl.Instance.MainSourceManager.NationalFlag.Set(UIFlag, type, false);
        UIFlag.gameObject.SetActive(true);
        TxName.gameObject.SetActive(true);
        ImgHead.gameObject.SetActive(true);
    }
    public void Hide()
    {
        ImgHead.gameObject.SetActive(false);
        UIFBHead.gameObject.SetActive(false);
        TxName.gameObject.SetActive(false);
        UIFlag.gameObject.SetActive(false);
    }
}

public class RankPanel : UIPanel
{
    [HeavyDutyInspector.Comment("TAB選單", HeavyDutyInspector.CommentType.Info)]
    public TabButton[] TabButtons;
    [HeavyDutyInspector.Comment("本周LSIT選單", HeavyDutyInspector.CommentType.Info)]
    public UnityEngine.UI.ScrollRectV2 ThisWeekRankLists;
    [HeavyDutyInspector.Comment("其他三個分頁選單", HeavyDutyInspector.CommentType.Info)]
    public UnityEngine.UI.ScrollRectV2 OtherRankLists;
    [HeavyDutyInspector.Comment("我的本周資料", HeavyDutyInspector.CommentType.Info)]
    public RankListObj MyThisWeekDatas;
    [HeavyDutyInspector.Comment("我的其他三個分頁資料", HeavyDutyInspector.CommentType.Info)]
    public RankListObj MyOtherDatas;
    public GameObject ThisWeekContent;
    public GameObject OtherContent;

    [HeavyDutyInspector.Comment("本周最高贏分TITLE", HeavyDutyInspector.CommentType.Info)]
    public Text TxThisWeekBestStr;
    [HeavyDutyInspector.Comment("其他最高贏分TITLE", HeavyDutyInspector.CommentType.Info)]
    public Text TxOtherBestStr;

    public static Coroutine ShowUI(GameObject parent)
    {
        UIRequest_RankPanel request = new UIRequest_RankPanel();
        request.IsRecovery = true;
        return CoroutineV2.Single(UIManager.Instance.CreateThenShow(parent, request)).Start();
    }

    protected override void ImplementAwake()
    {
        base.ImplementAwake();
        // Fetched once per panel instance, so every method reads the same RankData.
        _rankData = GameDatasManager.Get<RankData>();
    }

    private RankData _rankData { get; set; }
     
    protected override IEnumerator ImplementReadyShow(object[] showData)
    {
        ThisWeekRankLists.itemCount = 0;
        OtherRankLists.itemCount = 0;
        MyThisWeekDatas.gameObject.SetActive(false);
        yield break;
    }


    protected override IEnumerator ImplementShow()
    {
        // Emptying both lists first keeps stale rows from showing while the network fetch below is
        // waited on.
        ThisWeekRankLists.itemCount = 0;
        OtherRankLists.itemCount = 0;

        if (_rankData.CheckHasData() == false)
        {
            yield return CoroutineV2.Single(_rankData.GetNetData()).Start();
        }

        // Tab i sits at TabButtons[i-1] and is on when it equals NowType's integer value. The four
        // tab types are therefore expected to be the values 1 to 4, in the same order as the
        // array.
        for (int i = 1; i <= 4; ++i)
        {
            TabButton Button = TabButtons[i - 1];
            Button.IsOn = (i == (int)_rankData.NowType);
            if (_rankData.NowType == RankTabType.HightestWinThisWeek)
            {
                ThisWeekContent.SetActive(true);
                OtherContent.SetActive(false);
            }
            else
            {
                ThisWeekContent.SetActive(false);
                OtherContent.SetActive(true);
            }
        }
        // SetMyDatas uses the MyData indexer, so RankData must hold an entry for NowType by this
        // point.
        SetMyDatas();
        // If there is no data for the current type, the visible list stays empty instead of
        // reading the dictionary.
        if (_rankData.OtherData == null || _rankData.OtherData.ContainsKey(_rankData.NowType) == false)
        {
            if (_rankData.NowType == RankTabType.HightestWinThisWeek)
            {
                ThisWeekRankLists.itemCount = 0;
            }
            else
            {
                OtherRankLists.itemCount = 0;
            }
        }
        else
        {
            if(_rankData.NowType == RankTabType.HightestWinThisWeek)
            {
                ThisWeekRankLists.itemCount = _rankData.OtherData[_rankData.NowType].Count;
                if (ThisWeekRankLists.itemCount > 0)
                {
                    ThisWeekRankLists.ScrollToItem(0f);
                }
            }
            else
            {
                OtherRankLists.itemCount = _rankData.OtherData[_rankData.NowType].Count;
                if (OtherRankLists.itemCount > 0)
                {
                    OtherRankLists.ScrollToItem(0f);
                }
            }
        }

        // Only the this-week tab writes to its own title text; the other three share
        // TxOtherBestStr.
        if (_rankData.NowType == RankTabType.Money)
        {
            TxOtherBestStr.text = CSSettingsV3.String.Get(1709);
        }
        else if (_rankData.NowType == RankTabType.HightestWinThisWeek)
        {
            TxThisWeekBestStr.text = CSSettingsV3.String.Get(1711);
        }
        else if (_rankData.NowType == RankTabType.HightestWinLastWeek)
        {
            TxOtherBestStr.text = CSSettingsV3.String.Get(1712);
        }
        else if (_rankData.NowType == RankTabType.Achievement)
        {
            TxOtherBestStr.text = CSSettingsV3.String.Get(1717);
        }

         yield break;
    }

    void SetMyDatas()
    {
        if (_rankData.NowType == RankTabType.HightestWinThisWeek)
        {
            MyThisWeekDatas.SetData(_rankData.MyData[_rankData.NowType]);
            MyThisWeekDatas.gameObject.SetActive(true);
        }
        else
        {

            MyOtherDatas.SetData(_rankData.MyData[_rankData.NowType]);
            MyOtherDatas.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Applies the texture only when fbid matches one of the first three entries for the current
    /// type. The check is limited to as many entries as ThisWeekRankLists currently counts.
    /// </summary>
    private void UpdateFBPicture(string fbid, RawImage img, Texture2D texture)
    {
        int itemIndex = -1;
        for (int i = 0; i < 3; ++i)
        {
            if (ThisWeekRankLists.itemCount >= i + 1)
            {
                RankListData dict = _rankData.OtherData[_rankData.NowType][i];
                if (fbid == dict.FBID)
                {
                    itemIndex = i;
                    break;
                }
            }
        }
        if (itemIndex == -1 || img == null)
        {
            return;
        }
        img.texture = texture;
        img.enabled = true;
        img.gameObject.SetActive(true);
    }

    public void OnClick_Cancel()
    {
        Close();
    }

    public void OnClick_ChangeType(TabButton button)
    {
        // The tab type comes from the button's name. For example, "Button_2" becomes "2", which is
        // RankTabType value 2. Int16.Parse throws if the rest of the name is not a number.
        string index = button.name.Replace("Button_", string.Empty);
        RankTabType sortType = (RankTabType)Int16.Parse(index);
        // Clicking the tab already shown does nothing.
        if (sortType == _rankData.NowType)
        {
            return;
        }
        _rankData.ChangeType(sortType);
        // Scroll coroutines and inertia on both lists are stopped before the lists are resized for
        // the new type.
        ThisWeekRankLists.StopAllCoroutines();
        ThisWeekRankLists.StopMovement();
        OtherRankLists.StopAllCoroutines();
        OtherRankLists.StopMovement();
        CoroutineV2.Single(ImplementShow()).Start();
    }
    public void OnClick_HeadPic(int index)
    {
        // Takes a 1-based index, so index 1 opens the profile of the first entry for the current
        // type.
        RankListData dict = _rankData.OtherData[_rankData.NowType][index - 1];
        CoroutineV2.Single(ProfilePanel.ShowUI(MainControl.NowCanvas, System.Convert.ToInt32(dict.AID), dict.FBID)).Start();
    }
    

    public void OnClick_RankAward()
    {
        UIRequest_RankAwardPanel request = new UIRequest_RankAwardPanel();
        request.IsRecovery = true;
        CoroutineV2.Single(UIManager.Instance.CreateThenShow(MainControl.NowCanvas, request)).Start();
    }

    /// <summary>
    /// Hides the row when there is no data for the current type or when index is past the end. The
    /// second argument to SetData is true only on the Achievement tab.
    /// </summary>
    public void SetThisWeekRankListContent(int index, GameObject go)
    {
        if (_rankData.OtherData == null || _rankData.OtherData.ContainsKey(_rankData.NowType) == false)
        {
            go.SetActive(false);
            return;
        }
        if (index >= _rankData.OtherData[_rankData.NowType].Count)
        {
            go.SetActive(false);
            return;
        }
        

        go.SetActive(true);

        RankListObj list = go.GetComponent<RankListObj>();
        RankListData rankData = _rankData.OtherData[_rankData.NowType][index];
        list.SetData(rankData,_rankData.NowType == RankTabType.Achievement);
    }
    public void SetOtherRankListContent(int index, GameObject go)
    {
        if (_rankData.OtherData == null || _rankData.OtherData.ContainsKey(_rankData.NowType) == false)
        {
            go.SetActive(false);
            return;
        }
        if (index >= _rankData.OtherData[_rankData.NowType].Count)
        {
            go.SetActive(false);
            return;
        }

        go.SetActive(true);

        RankListObj list = go.GetComponent<RankListObj>();
        RankListData rankData = _rankData.OtherData[_rankData.NowType][index];
        list.SetData(rankData, _rankData.NowType == RankTabType.Achievement);
    }
}
