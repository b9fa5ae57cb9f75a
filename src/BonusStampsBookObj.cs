/*
 * Drives one collection cell in the stamp book list. SetData fills its image, count and tips from
 * a collection record and remembers the book and collection IDs, and clicking opens the page panel
 * for them. The cell listens for the book bonus tip event for its whole lifetime so its bonus tip
 * can be hidden later.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 操作分類集郵冊子物建
/// </summary>
public class BonusStampsBookObj : MonoBehaviour
{
    /// <summary>
    /// 數量Tx
    /// </summary>
    [HeavyDutyInspector.Comment("數量Tx")]
    public Text AmountTx;

    /// <summary>
    /// 分冊圖
    /// </summary>
    [HeavyDutyInspector.Comment("分冊圖")]
    public RawImage BookImg;

    /// <summary>
    /// Bonus提示
    /// </summary>
    [HeavyDutyInspector.Comment("Bonus提示")]
    public GameObject BonusTip;

    /// <summary>
    /// 完成提示
    /// </summary>
    [HeavyDutyInspector.Comment("完成提示")]
    public GameObject CompleteTip;

    private int _cid;
    private int _bid;

    /// <summary>
    /// 啟動
    /// </summary>
    private void Awake()
    {
        Common.Data.BonusStampsData.Event.AddCallback(Common.Data.UpdateStampsType.UpdataBookBonusTip, updateTipEvent);
    }

    /// <summary>
    /// 隱藏
    /// </summary>
    private void OnDestroy()
    {
        Common.Data.BonusStampsData.Event.RemoveCallback(Common.Data.UpdateStampsType.UpdataBookBonusTip, updateTipEvent);
    }

    /// <summary>
    /// 隱藏Bonus提示
    /// </summary>
    /// <param name="param"></param>
    private void updateTipEvent(object[] param = null)
    {
        // Only the cell whose collection ID matches the event argument hides its tip.
        if ((int)param[0] == _cid)
        {
            BonusTip.SetActive(false);
        }
    }
    /// <summary>
    /// 設置單個集郵冊子物建
    /// </summary>
    /// <param name="data"></param>
    public void SetData(Common.Data.SingleStaCollData data, int bid)
    {
        _bid = bid;
        _cid = data.Cid;

        StampBookMethod.SetCollectionImg(_cid, BookImg);
        AmountTx.text = data.Amount + " / " + data.TargetAmount;
        BonusTip.SetActive(data.CollFlag != 0);
        // Shown only when the count equals the target exactly, e.g. 10 / 10.
        CompleteTip.SetActive(data.Amount == data.TargetAmount);
    }

    /// <summary>
    /// 打開分冊
    /// </summary>
    public void OnClick_Book()
    {
        // Uses the IDs stored by SetData, so the cell must be filled before it is clicked.
        CoroutineV2.Single(BonusStampsPagePanel.ShowUIRoutines(MainControl.NowCanvas, _bid, _cid)).Start();
    }
}
