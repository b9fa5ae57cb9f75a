/*
 * Shows the VIP benefit pages, two levels per page, with tab buttons, a scroll list of benefit
 * sets, a frame marking the player's level and a MAX marker on the last page. Levels here are
 * counted from 1 (VipLevel + 1). ImplementReadyShow resets the tabs, updates the points text and
 * bar, works out the player's page and the total page count, and then DoSwitchPage refreshes the
 * title row, list, frame and MAX marker. A tab click sets Page from the button name and runs the
 * same refresh.
 */
using System;
using System.Collections;
using Common.Data;
using Common.Settings;
using Engine.GameDatas;
using UnityEngine;
using UnityEngine.UI;
using UniLinq;
using Common.Net;
using Cyrevio.UI;
using Engine.Tip;
using HeavyDutyInspector;

/// <summary>
/// VIP專屬權益面板
/// </summary>
public class UIRequest_VIPExclusiveBenefitPanel : UIRequest
{
    public override string Path
    {
        get
        {
            return "prefabs/UI/VIP/VIPExclusiveBenefitPanel ";
        }
    }
}

public class VIPExclusiveBenefitPanel : UIPanel
{
    [Comment("VIPExclusiveSetObj" , CommentType.Info)] public VIPExclusiveSetObj  TitleSet = null;
    [Comment("選單" , CommentType.Info)] public ScrollRectV2 Scroll = null;
    [Comment("框框" , CommentType.Info)] public GameObject FrameObj = null;
    [Comment("BarUI" , CommentType.Info)] public VIPExclusiveBar ExclusiveBar = null;
    [Comment("Max" , CommentType.Info)] public GameObject MaxObj = null;
    [Comment("目前的分數" , CommentType.Info)] public Text CurrentPointTxt = null;
    [Comment("TabButton收集" , CommentType.Info)] public TabButton[] TabBtns = null;

    /// <summary>
    /// Order of the benefit sets in the scroll list. SetBox maps each list index into this array,
    /// and its length is the item count.
    /// </summary>
    private VipSet[] SetByIndex = new[] { VipSet.Set_12, VipSet.Set_18, VipSet.Set_14, VipSet.Set_17, VipSet.Set_15};

    private int PageAmountInRow { get { return 2; } }
    private int Page { get; set; }
    /// <summary>
    /// The highest VIP level plus one, matching the 1-based levels used for paging.
    /// </summary>
    private int MaxLevel { get { return CSSettingsV3.Level.LevelVip.GetMaxVipLevel() + 1; } }
    private int[] FrameXPositions { get { return new int[] { 0, 238, 476 }; } }
    private int[] MaxXPositions { get { return new int[] { -83, 157, 395 }; } }

    /// <summary>
    /// Picks the frame slot in FrameXPositions. An even 1-based level uses slot 1, and an odd level
    /// uses slot 2 when it equals Page*2+1, otherwise slot 0. For example, VipLevel 3 is level 4,
    /// which gives slot 1.
    /// </summary>
    private int WhereShouldFrameShow
    {
        get
        {
            var vipLevel = GameDatasManager.Get<UserData>().VipLevel + 1;
            var needSwitchPos = vipLevel % PageAmountInRow == 0;

            if (needSwitchPos)
            {
                return 1;
            }
            return LvInPredictPosition == false ? 0 : 2;
        }
    }

    private int TotalPage { get; set; }

    /// <summary>
    /// Ceiling of level / 2, which is the 1-based page holding the player's level. Level 5 gives
    /// page 3, and level 4 gives page 2.
    /// </summary>
    private int LocateAtPage
    {
        get
        {
            var vipLevel = GameDatasManager.Get<UserData>().VipLevel + 1;
            var calTotalPage = vipLevel % PageAmountInRow == 0 ? vipLevel / PageAmountInRow : vipLevel / PageAmountInRow + 1;
            return calTotalPage;
        }
    }

    /// <summary>
    /// True when the player's level is Page*2+1, the first level after the current page. On page 2,
    /// that is level 5.
    /// </summary>
    private bool LvInPredictPosition
    {
        get
        {
            var realPage = (Page * PageAmountInRow) + 1;
            var vipLevel = GameDatasManager.Get<UserData>().VipLevel + 1;
            return vipLevel == realPage;
        }
    }

    /// <summary>
    /// The frame is always shown on the player's own page. On any other page it is shown only in
    /// the LvInPredictPosition case.
    /// </summary>
    private bool ShouldShowFrame { get { return LocateAtPage != Page ? LvInPredictPosition : true; } }
    private bool IsInLastPage { get { return Page == TotalPage; } }


    public static Coroutine ShowUI(GameObject parent)
    {
        var request = new UIRequest_VIPExclusiveBenefitPanel();
        request.IsRecovery = true;
        // IsRecovery is set before the request is created and shown, and the started coroutine is
        // returned.
        return CoroutineV2.Single(UIManager.Instance.CreateThenShow(parent, request)).Start();
    }

    protected override IEnumerator ImplementReadyShow(object[] showData)
    {
        // All tabs are cleared without firing their events, so turning on the player's tab below
        // does not trigger OnSwitchPage.
        TabBtns.ForEach( x => x.IsOnWithoutDispatchEvent = false );
        
        CurrentPointTxt.text = CSSettingsV3.String.Get(43) + ":" + GameDatasManager.Get<UserData>().VipPoint.ToString();
        ExclusiveBar.UpdateBar();
        
        var setCount = MaxLevel / PageAmountInRow;

        /*最大級數 >> 頁數*/
        Page = LocateAtPage;
        // Ceiling of MaxLevel / 2. For example, MaxLevel 9 gives 4 + 1 = 5 pages.
        TotalPage = MaxLevel % PageAmountInRow == 0 ? setCount : setCount + 1;

        var needMoreBtn = TabBtns.Length <= TotalPage;
        TabBtns[TabBtns.Length - 1].gameObject.SetActive(needMoreBtn);
        
        // LocateAtPage is 1-based, so its tab sits at that value minus one.
        TabBtns[LocateAtPage - 1].IsOnWithoutDispatchEvent = true;

        DoSwitchPage();
        yield break;
    }

    private void DoSwitchPage()
    {
        TitleSet.UpdateFixedVIPRow(Page);
        UpdateScollBar();
        ShowFrame();
        ShowMax();
    }

    private void UpdateScollBar()
    {
        // The list gets one item per entry in SetByIndex. SetBox fills each item with its set, the
        // current page and its index.
        Scroll.itemCount = SetByIndex.Length;
    }

    public void SetBox(int index, GameObject go)
    {
        var setObj = go.GetComponent<VIPExclusiveSetObj>();
        setObj.SetData((int)SetByIndex[index], Page, index);
    }
    
    private void ShowFrame()
    {
        FrameObj.SetActive( ShouldShowFrame );
        MaxObj.SetActive(IsInLastPage);

        if (!ShouldShowFrame)
        {
            return;
        }

        var position = FrameObj.transform.localPosition;
        position.x = FrameXPositions[WhereShouldFrameShow];
        FrameObj.transform.localPosition = position;
    }

    private void ShowMax()
    {
        if ( ! IsInLastPage)
        {
            return;
        }
        var remainder = MaxLevel % PageAmountInRow;
        // An odd MaxLevel leaves the last page half filled, so MAX uses x index 1 (157). An even
        // MaxLevel uses index 2 (395).
        var idx = remainder != 0 ? 1 : 2;

        var position = MaxObj.transform.localPosition;
        position.x = MaxXPositions[idx];
        MaxObj.transform.localPosition = position;
    }

    public void OnClose()
    {
        Close();
    }

    public void OnSwitchPage(TabButton btn)
    {
        // Page is the last character of the tab's name, so each tab name must end in a single
        // digit; "Tab3" gives page 3.
        Page = Convert.ToInt16(btn.name.Substring(btn.name.Length - 1, 1));
        DoSwitchPage();
    }
}
