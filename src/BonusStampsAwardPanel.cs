/*
 * Shows the reward result after stamps are redeemed and plays the payout. ShowUI queues the panel
 * through the waiting path with a Json and a repeat flag. ImplementReadyShow unpacks them, and
 * showUI picks one of two images and titles by that flag and prints the amount from the Json's
 * second entry. Clicking runs closeUI once. closeUI stops the data's wait state and starts
 * getAward, which masks input, turns the Json into resource items, plays a fly effect per item,
 * credits the items after the effects end, then unmasks and closes.
 */
using System.Collections;
using System.Collections.Generic;
using Common.Audio;
using Common.Data;
using Common.Settings;
using UnityEngine;
using UnityEngine.UI;

public class UIRequest_StampsAwardPanel : UIRequest
{
    /// <summary>
    /// The order of ShowData, Json first and then the repeat flag, is what ImplementReadyShow casts
    /// back by index.
    /// </summary>
    public UIRequest_StampsAwardPanel(Json datas, bool repeat = false)
    {
        ShowData = new object[] { datas, repeat };
    }

    public override string Path
    {
        get
        {
            // Picks the portrait prefab whenever MainControl reports portrait orientation at the
            // moment the path is read.
            return MainControl.Instance.IsPortrait
                ? "prefabs/UI/BonusStamp/BonusStampsAwardPanel_Portrait"
                : "prefabs/UI/BonusStamp/BonusStampsAwardPanel";
        }
    }
}

/// <summary>
/// 領完獎勵出現的獎勵計算view
/// </summary>
public class BonusStampsAwardPanel : UIPanel
{
    #region Fields
    [HeavyDutyInspector.Comment("噴錢幣")]
    public GameObject CoinEffect;
    private GameObject _panlPrafeb;

    /// <summary>
    /// 標題Tx
    /// </summary>
    [HeavyDutyInspector.Comment("標題Tx")]
    public Text TitleTx;
    /// <summary>
    /// 金額Tx
    /// </summary>
    [HeavyDutyInspector.Comment("金額Tx")]
    public Text MoneyTx;
    /// <summary>
    /// 獎勵的Img
    /// </summary>
    [HeavyDutyInspector.Comment("獎勵的Img")]
    public GameObject[] Imgs;

    private int _panlID;

    private Json _datas;
    private bool _repeat;
    private bool _clickLock;






    #endregion

    #region  Private
    protected override void ImplementAwake()
    {
        base.ImplementAwake();
    }

    protected override IEnumerator ImplementReadyShow(object[] showData)
    {
        _datas = (Json)showData[0];
        _repeat = (bool)showData[1];

        CSAudio.Play(709);

        yield break;
    }

    protected override IEnumerator ImplementShow()
    {
        showUI();
        yield break;
    }

    /// <summary>
    /// 關閉自己
    /// </summary>
    /// <param name="param"></param>
    private void closeUI(object[] param = null)
    {

        Engine.GameDatas.GameDatasManager.Get<BonusStampsData>().StopWaitPanl();
        CoroutineV2.Single(getAward(_datas)).Start();
    }

    private void showUI()
    {
        // Reset on every show so the single allowed click is available again.
        _clickLock = false;
        if (!_repeat)
        {
            TitleTx.text = CSSettingsV3.String.Get(40154);
            Imgs[0].SetActive(true);
            Imgs[1].SetActive(false);
        }
        else
        {
            Imgs[0].SetActive(false);
            Imgs[1].SetActive(true);
            TitleTx.text = CSSettingsV3.String.Get(40155);
        }

        // The amount is the Json's second element cast to long.
        long money = (long)_datas[1];

        MoneyTx.text = money.ExFormatNumberWithComma();
    }
    protected override void ImplementDestroy()
    {
        base.ImplementDestroy();
    }

    #endregion

    #region 按鈕事件
    public void OnClick_BonusAward()
    {
        // Blocks repeated clicks, which would otherwise start getAward more than once and credit
        // the items again.
        if (_clickLock)
        {
            return;
        }
        _clickLock = true;
        closeUI();
    }

    #endregion

    #region 動畫
    private IEnumerator getAward(Json data)
    {
        MainControl.Instance.ShowMask(MainControl.MaskType.Empty);

        // The reward Json is wrapped in a one-element array before the resource lookup.
        var itemData = Json.Parse("[]");
        itemData.AddItem(data);
        var items = Engine.Resource.ResourceManager.GetResoureItemsFromServer(itemData);

        // put on hold the effects to make them appear one by one 
        var routines = new List<IEnumerator>();
        var sec = 0.85f;

        if (items != null)
        {
            foreach (var item in items)
            {
                // Only the first effect starts at once; each later one is wrapped with the same
                // 0.85-second wait. Since all routines run in parallel, with three items the
                // second and third both start 0.85 seconds in.
                if (routines.Count > 0)
                {
                    routines.Add(CoroutineV2.Serial(CoroutineV2.WaitTime(sec),
                        EffectItemFly.Show(this.gameObject, item.ResourceType,
                            position: transform.position)));
                }
                else
                {
                    routines.Add(
                        EffectItemFly.Show(this.gameObject, item.ResourceType, position: transform.position));
                }
            }
        }

        yield return CoroutineV2.Parallel(routines).Start(this.gameObject);

        // Items are credited only after every effect routine has finished. Then the mask shown at
        // the start is removed, and leftover coroutines on this object are stopped before closing.
        Engine.Resource.ResourceManager.AddResourceItems(items);
        MainControl.Instance.HideMask(MainControl.MaskType.Empty);
        CoroutineV2.StopCoroutinesBy(this.gameObject);
        Close();

    }
    #endregion

    #region UI管理
    /// <summary>
    /// 打開前
    /// </summary>
    /// <returns>標準回傳值</returns>
    public static Coroutine ShowUI(GameObject parent, Json datas, bool repeat = false)
    {
        var request = new UIRequest_StampsAwardPanel(datas, repeat);

        return CoroutineV2.Single(UIManager.Instance.CreateThenShowWaiting(parent, request)).Start();
    }

    /// <summary>
    /// 打開前協程
    /// </summary>
    /// <param name="parent"></param>
    /// <returns>標準回傳值</returns>
    public static IEnumerator ShowUIRoutines(GameObject parent, Json datas, bool repeat = false)
    {
        yield return ShowUI(parent, datas, repeat);
    }


    #endregion
}
