/*
 * Shows the stamp book main page for one open book at a time, with a scrolling list of its
 * collections, the reward total and the overall stamp count. ShowUI sends a stamp book request to
 * the server and creates the panel. ImplementReadyShow then starts at the first open book and
 * builds everything through initUI, and ImplementShow waits for the data's completion check. The
 * previous and next buttons move an index into the open book list and rebuild through
 * ChangePageUI. The OpenPanl event, subscribed in ImplementAwake and removed in ImplementDestroy,
 * lets other panels show or hide the list.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Common.Audio;
using Common.Data;
using Common.Settings;
using UnityEngine;
using UnityEngine.UI;

public class UIRequest_StampsMainPanel : UIRequest
{
    public UIRequest_StampsMainPanel()
    {
        ShowData = new object[0];
    }

    public override string Path
    {
        get
        {
            return "prefabs/UI/BonusStamp/BonusStampsMainPanel";
        }
    }
}

/// <summary>
/// 郵票主頁
/// </summary>
public class BonusStampsMainPanel : UIPanel
{
    #region Field

    /// <summary>
    /// 規則獎勵按鈕
    /// </summary>
    [HeavyDutyInspector.Comment("規則獎勵按鈕")]
    public GameObject ExtraObj;

    /// <summary>
    /// 上頁按鈕-top
    /// </summary>
    [HeavyDutyInspector.Comment("上頁按鈕-top")]
    public GameObject PreBtn_top;

    /// <summary>
    /// 下頁按鈕-top
    /// </summary>
    [HeavyDutyInspector.Comment("下頁按鈕-top")]
    public GameObject NextBtn_top;

    /// <summary>
    /// 獎勵金額-top
    /// </summary>
    [HeavyDutyInspector.Comment("獎勵金額-top")]
    public Text MoneyTx;

    /// <summary>
    /// 集郵數量 
    /// </summary>
    [HeavyDutyInspector.Comment("集郵數量")]
    public Text TotalStampsTx;

    /// <summary>
    /// 標題
    /// </summary>
    [HeavyDutyInspector.Comment("標題")]
    public Text TitleTx;

    /// <summary>
    /// 過期文字
    /// </summary>
    [HeavyDutyInspector.Comment("過期文字")]
    public GameObject OldTxIbj;

    /// <summary>
    /// 蒐集冊選單
    /// </summary>
    [HeavyDutyInspector.Comment("蒐集冊選單")]
    public ScrollRectV2 List;

    /// <summary>
    /// Collection records of the current book, sorted by Cid; the scroll list reads its cells from
    /// this by index.
    /// </summary>
    private List<SingleStaCollData> _allStaCollData = new List<SingleStaCollData>();

    /// <summary>
    /// _curBookID is the book ID taken from the open book list at position _bookIdx.
    /// </summary>
    private int _curBookID;
    private bool _extraShow;
    private int _bookIdx;

    #endregion

    #region Private

    protected override void ImplementAwake()
    {
        BonusStampsData.Event.AddCallback(UpdateStampsType.OpenPanl, panelControl);
        base.ImplementAwake();
    }

    protected override IEnumerator ImplementReadyShow(object[] showData)
    {
        CSAudio.Play(AudioConstants.Family.BonusStamps_Open);


        // Every opening starts at the first open book, so the open book list must not be empty
        // here.
        _bookIdx = 0;

        setCurBookID();//設置蒐集冊子ID
        initUI();//初始化元件

        yield break;
    }

    /// <summary>
    /// listView控制
    /// </summary>
    /// <param name="param"></param>
    private void panelControl(object[] param = null)
    {
        // 1 shows the list and 2 hides it; any other value, such as the 0 sent when this panel
        // closes, changes nothing.
        if ((int)param[0] == 1)
        {
            List.gameObject.SetActive(true);
        }
        else if ((int)param[0] == 2)
        {
            List.gameObject.SetActive(false);
        }
    }


    /// <summary>
    /// 當前集郵冊
    /// </summary>
    private void setCurBookID()
    {
        _curBookID = bookListCount()[_bookIdx];
    }

    protected override IEnumerator ImplementShow()
    {
        yield return CoroutineV2.Single(
            Engine.GameDatas.GameDatasManager.Get<BonusStampsData>().CheckCompletePanl(true)).Start();

        yield break;
    }

    /// <summary>
    /// 初始化蒐集冊
    /// </summary>
    private void initUI()
    {
        // The extra panel is collapsed and the records are rebuilt from scratch each time, so
        // switching books leaves no rows from the previous book.
        _extraShow = false;
        _allStaCollData.Clear();

        //是否跨題
        if (_curBookID == Engine.GameDatas.GameDatasManager.Get<BonusStampsData>().InActivityBookID())
        {
            OldTxIbj.SetActive(false);
        }
        else
        {
            OldTxIbj.SetActive(true);
        }


        // The title string ID is 40000 plus the book ID, e.g. book 3 uses 40003.
        TitleTx.text = CSSettingsV3.String.Get(40000 + _curBookID); //標題為 40001~40099
        Json bookCollList = CSSettingsV3.StampBook.GetStampCollectionList(getCurBookID());
        for (int i = 0; i < bookCollList.Count; i++)
        {
            _allStaCollData.ExAdd(Engine.GameDatas.GameDatasManager.Get<BonusStampsData>().GetCollData((int)bookCollList[i]));
        }

        _allStaCollData = _allStaCollData.OrderBy(e => e.Cid).ToList();

        ExtraObj.SetActive(false);
        // Both buttons are shown whenever there is more than one book. This runs after
        // checkPageBtn in ChangePageUI, so these settings are the ones left visible.
        PreBtn_top.SetActive(Engine.GameDatas.GameDatasManager.Get<BonusStampsData>().GetBooksAmount() > 1);
        NextBtn_top.SetActive(Engine.GameDatas.GameDatasManager.Get<BonusStampsData>().GetBooksAmount() > 1);

        UpdateList();
        this.gameObject.SetActive(true);
        TopUI();
    }

    /// <summary>
    /// 當前冊數ID
    /// </summary>
    /// <returns>冊數ID</returns>
    private int getCurBookID()
    {
        return _curBookID;
    }

    /// <summary>
    /// 上方顯示的Ui更動
    /// </summary>
    private void TopUI()
    {
        MoneyTx.text = countMoney().ExFormatNumberWithComma();
        TotalStampsTx.text = GetTotalStr();
    }

    /// <summary>
    /// 計算遊戲結束時獲得金額
    /// </summary>
    /// <returns>獲得金額</returns>
    private double countMoney()
    {
        // The reward total comes from the data's CountRewardMoney applied to the current book's
        // reward settings.
        return Engine.GameDatas.GameDatasManager.Get<BonusStampsData>().
            CountRewardMoney(CSSettingsV3.StampBook.GetStampBookReward(getCurBookID()));
    }

    /// <summary>
    /// 集郵話語當前冊子的總集郵數
    /// </summary>
    /// <returns></returns>
    private string GetTotalStr()
    {
        // Sums collected and target amounts over all collections of the book, e.g. 3 of 5 and 2 of
        // 5 give "5 / 10".
        int nowCollect = 0;
        int allCollect = 0;
        Json bookCollList = CSSettingsV3.StampBook.GetStampCollectionList(getCurBookID());
        for (int i = 0; i < bookCollList.Count; i++)
        {
            nowCollect += Engine.GameDatas.GameDatasManager.Get<BonusStampsData>().GetCollAmount((int)bookCollList[i]);
            allCollect += Engine.GameDatas.GameDatasManager.Get<BonusStampsData>().GetCollTargetAmont((int)bookCollList[i]);
        }

        return nowCollect + " / " + allCollect;
    }

    #endregion

    #region 動態滑動list

    /// <summary>
    /// 設置郵票格子資料
    /// </summary>
    /// <param name="index">格子順序</param>
    /// <param name="go">該格子的列表資訊</param>
    public void SetBox(int index, GameObject go)
    {
        // The guard skips filling when there are no records; index is used as given, so it must be
        // below the record count.
        if (_allStaCollData.Count > 0)
        {
            go.GetComponent<BonusStampsBookObj>().SetData(_allStaCollData[index], _curBookID);
        }
    }

    private void UpdateList(object[] param = null)
    {
        // The item count decides how many cells the list shows. A non-empty list is scrolled back
        // to its first item, and an empty one is hidden.
        List.itemCount = _allStaCollData.Count;
        if (List.itemCount > 0)
        {
            List.gameObject.SetActive(true);
            List.ScrollToItem(0, false);
        }
        else
        {
            List.gameObject.SetActive(false);
        }
    }

    #endregion

    #region 按鈕事件
    /// <summary>
    /// 關閉郵票主視窗
    /// </summary>
    public void OnClick_Cancel()
    {
        BonusStampsData.Event.DispatchCallback(UpdateStampsType.OpenPanl, 0);
        this.Close();
    }

    /// <summary>
    /// 規則或獎勵按鈕
    /// </summary>
    public void OnClick_BonusStamps()
    {
        CSAudio.Play(710);
        // Toggles the extra panel; initUI resets it to hidden on every book change.
        _extraShow = !_extraShow;
        ExtraObj.SetActive(_extraShow);
    }

    /// <summary>
    /// 獎勵按鈕
    /// </summary>
    public void OnClick_Award()
    {
        BonusStampsRewardPanel.ShowUI(MainControl.NowCanvas);
    }

    /// <summary>
    /// 打開冊子
    /// </summary>
    public void OnClick_StampBook()
    {
        // Opens the page panel at the first collection of the current book, which needs at least
        // one collection.
        BonusStampsPagePanel.ShowUI(MainControl.NowCanvas,getCurBookID(), (int)CSSettingsV3.StampBook.GetStampCollectionList(getCurBookID())[0]);
    }

    /// <summary>
    /// 規則提示
    /// </summary>
    public void OnClick_Rule()
    {
        BonusStampsRulePanel.ShowUI(MainControl.NowCanvas);
    }

    /// <summary>
    /// 上一冊
    /// </summary>
    public void OnClick_Pre()
    {
        // The index stops at 0 and at the last book instead of wrapping; the page is rebuilt even
        // when the index did not move.
        if (_bookIdx != 0)
        {
            _bookIdx--;
        }
        ChangePageUI();
    }

    /// <summary>
    /// 下一冊
    /// </summary>
    public void OnClick_Next()
    {
        if (_bookIdx != bookListCount().Count - 1)
        {
            _bookIdx++;
        }
        ChangePageUI();
    }

    /// <summary>
    /// 蒐集冊集合
    /// </summary>
    /// <returns></returns>
    private List<int> bookListCount()
    {
        // Returns the open book ID list from the data; callers index into it or take its Count.
        return Engine.GameDatas.GameDatasManager.Get<BonusStampsData>().OpenBookList();
    }

    /// <summary>
    /// 點翻頁鍵控制
    /// </summary>
    private void ChangePageUI()
    {
        // Button states are set first, then the book ID is read at the new index before initUI
        // rebuilds the page with it.
        checkPageBtn();
        setCurBookID();
        initUI();
    }

    /// <summary>
    /// 上下頁按鈕檢查
    /// </summary>
    private void checkPageBtn()
    {
        // With 3 books, index 0 hides Pre, index 2 hides Next and index 1 shows both; with one
        // book, Pre is hidden and Next is shown.
        if (bookListCount().Count == 1)
        {
            PreBtn_top.SetActive(false);
            if (_bookIdx == 0)
            {
                NextBtn_top.SetActive(true);
            }
        }
        else
        {
            PreBtn_top.SetActive(true);
            NextBtn_top.SetActive(true);
            if (_bookIdx == bookListCount().Count - 1)
            {
                NextBtn_top.SetActive(false);
            }
            else if (_bookIdx == 0)
            {
                PreBtn_top.SetActive(false);
            }
        }
    }
    #endregion

    protected override void ImplementDestroy()
    {
        BonusStampsData.Event.RemoveCallback(UpdateStampsType.OpenPanl, panelControl);
        base.ImplementDestroy();
    }

    #region UI管理

    /// <summary>
    /// 打開前
    /// </summary>
    /// <param name="id">集郵本ID</param>
    /// <returns>標準回傳值</returns>
    public static Coroutine ShowUI(GameObject parent, int id = 0)
    {
        // The request goes out before the panel is created, and nothing here waits for its answer.
        EngineU5.NetManagerV2.NetManager<Common.Net.Internal.CasinoConnector, Common.Net.CasinoRequest, Common.Net.CasinoResponse>.Send(new Common.Net.StampBook_Request(id));

        var request = new UIRequest_StampsMainPanel();
        return CoroutineV2.Single(UIManager.Instance.CreateThenShow(parent, request)).Start();
    }


    #endregion
}
