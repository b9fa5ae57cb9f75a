/*
 * Shows the inner pages of one stamp book. ShowUI passes a book ID and a collection ID, and
 * ImplementReadyShow stores them and builds the whole page through initUI before the panel is
 * shown. initUI loads the book data and the open book list, fills each page box with the book's
 * collections in order, prints the reward total and toggles the expired text. The previous and
 * next buttons move the collection ID between the ends of the book's collection list and refill
 * the boxes. Closing sends 1 on the OpenPanl event, then closes the panel.
 */
using System.Collections;
using System.Collections.Generic;
using Common.Data;
using Common.Settings;
using UnityEngine;
using UnityEngine.UI;

public class UIRequest_StampsPagePanel : UIRequest
{
    public UIRequest_StampsPagePanel(int bookID, int collID)
    {
        // ImplementReadyShow reads these back by position, book ID first.
        ShowData = new object[] { bookID, collID };
    }

    public override string Path
    {
        get
        {
            return "prefabs/UI/BonusStamp/BonusStampsPagePanel";
        }
    }
}

/// <summary>
/// 集郵冊內頁
/// </summary>
public class BonusStampsPagePanel : UIPanel
{
    #region Field

    /// <summary>
    /// 標題
    /// </summary>
    [HeavyDutyInspector.Comment("標題")]
    public Text TitleTx;

    /// <summary>
    /// 內距格子
    /// </summary>
    [HeavyDutyInspector.Comment("內頁集郵格子")]
    public GameObject[] BlockGo;

    /// <summary>
    /// 獎勵文字框
    /// </summary>
    [HeavyDutyInspector.Comment("獎勵Tx")]
    public Text RewardTx;

    /// <summary>
    /// 倒數計時文字框
    /// </summary>
    [HeavyDutyInspector.Comment("倒數計時Tx")]
    public Text CountdownTx;

    /// <summary>
    /// 過期文字
    /// </summary>
    [HeavyDutyInspector.Comment("過期文字")]
    public Text OldTxIbj;

    private StampBookData _bookdatas;
    private Json _colls;
    private List<int> _bookList;

    private int _bookIdx;
    private int _collIdx;
    private bool _lockNext;

    #endregion

    #region Private

    protected override void ImplementAwake()
    {
        base.ImplementAwake();
    }

    protected override IEnumerator ImplementReadyShow(object[] showData)
    {

        // _bookIdx receives the book ID and _collIdx the collection ID passed to ShowUI.
        _bookIdx = (int)showData[0];
        _collIdx = (int)showData[1];
        _lockNext = false;

        initUI();
        yield break;
    }

    /// <summary>
    /// 打開時
    /// </summary>
    /// <returns></returns>
    protected override IEnumerator ImplementShow()
    {
        yield break;
    }

    /// <summary>
    /// 初始化
    /// </summary>
    private void initUI()
    {
        _bookdatas = Engine.GameDatas.GameDatasManager.Get<BonusStampsData>().GetBookData(_bookIdx);

        //標題
        TitleTx.text = CSSettingsV3.String.Get(_bookIdx + 40000);

        //冊書數量
        _bookList = Engine.GameDatas.GameDatasManager.Get<BonusStampsData>().OpenBookList();

        setCollBox();
        setExNavi();

        //是否跨題
        if (_bookIdx == Engine.GameDatas.GameDatasManager.Get<BonusStampsData>().InActivityBookID())
        {
            // The expired text is enabled whenever this book is not the one the data reports as in
            // activity.
            OldTxIbj.enabled = false;
        }
        else
        {
            OldTxIbj.enabled = true;
        }
    }

    /// <summary>
    /// 上下分類切換
    /// </summary>
    private void changeCollPage()
    {
        // Swaps between the ends only. With collections [11, 12, 13], 11 becomes 13, 13 becomes
        // 11, and 12 stays 12.
        if (_collIdx == (int)_bookdatas.CollectionList[0])
        {
            _collIdx = (int)_bookdatas.CollectionList[_bookdatas.CollectionList.Count - 1];
        }
        else if (_collIdx == (int)_bookdatas.CollectionList[_bookdatas.CollectionList.Count - 1])
        {
            _collIdx = (int)_bookdatas.CollectionList[0];
        }
    }

    /// <summary>
    /// 設置冊子分類box
    /// </summary>
    private void setCollBox()
    {
        _colls = Common.Settings.CSSettingsV3.StampBook.GetStampCollectionList(_bookIdx);

        // Each box takes the collection at its own position, so the book's collection list needs
        // at least as many entries as there are boxes; the result does not depend on _collIdx.
        for (int i = 0; i < BlockGo.Length; i++)
        {
            BlockGo[i].GetComponent<BonusStampsPageBox>().SetData(_bookIdx, (int)_colls[i]);
            // Each box object is renamed to its collection ID.
            BlockGo[i].name = ((int)_colls[i]).ToString();
        }
    }

    /// <summary>
    /// 設置獎勵計算
    /// </summary>
    private void setExNavi()
    {
        // Uses the same reward calculation as the main page, applied to this book's reward
        // settings.
        RewardTx.text = Engine.GameDatas.GameDatasManager.Get<BonusStampsData>().CountRewardMoney(CSSettingsV3.StampBook.GetStampBookReward(_bookIdx)).ExFormatNumberWithComma();
    }

    protected override void ImplementDestroy()
    {
        base.ImplementDestroy();
    }

    #endregion

    #region 按鈕
    /// <summary>
    /// 前往前一個蒐集冊
    /// </summary>
    public void OnClick_Pre()
    {
        // _lockNext is reset to false on every show and blocks the page switch while it is set.
        if (_lockNext)
        {
            return;
        }

        changeCollPage();
        setCollBox();
    }

    /// <summary>
    /// 前往下一個蒐集冊
    /// </summary>
    public void OnClick_Next()
    {
        // Does the same steps as OnClick_Pre, since changeCollPage swaps between the ends in
        // either direction.
        if (_lockNext)
        {
            return;
        }
        changeCollPage();
        setCollBox();
    }

    /// <summary>
    /// 關閉冊子
    /// </summary>
    public void OnClick_Cancel()
    {
        // Sending 1 makes a listening main panel show its collection list again before this panel
        // closes.
        BonusStampsData.Event.DispatchCallback(UpdateStampsType.OpenPanl, 1);
        this.Close();
    }
    #endregion

    #region UI管理

    /// <summary>
    /// 打開前
    /// </summary>
    /// <param name="bookID">集郵本ID</param>
    /// <param name="collID">收郵冊ID</param>
    /// <returns></returns>
    public static Coroutine ShowUI(GameObject parent, int bookID, int collID)
    {
        var request = new UIRequest_StampsPagePanel(bookID, collID);

        return CoroutineV2.Single(UIManager.Instance.CreateThenShow(parent, request)).Start();
    }

    /// <summary>
    /// 打開前協程
    /// </summary>
    /// <param name="parent"></param>
    /// <param name="bookID">冊書ID</param>
    /// <param name="collID">冊書內蒐集冊ID</param>
    /// <returns></returns>
    public static IEnumerator ShowUIRoutines(GameObject parent, int bookID, int collID)
    {
        yield return ShowUI(parent, bookID, collID);
    }


    #endregion
}
