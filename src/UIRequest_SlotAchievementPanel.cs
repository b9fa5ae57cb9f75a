using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Common;
using Common.Audio;
using Common.Data;
using Common.Settings;
using Common.Net;
using EngineU5.NetManagerV2;
using Common.Net.Internal;
using Engine.GameDatas;
using Engine.ISys;
using Engine.Resource;
using HeavyDutyInspector;
using System;
///<summary>開啟小黑機</summary>
public class UIRequest_SlotAchievementPanel : UIRequest
{
    public UIRequest_SlotAchievementPanel(int slotId)
    {
        ShowData = new object[] {slotId};
    }

    public override string Path
    {
        get { return "prefabs/UI/SlotWinRecord/SlotAchievementPanel"; }
    }
}
///<summary>章列表項</summary>
public class SlotAchievementListData
{
    /// <summary>
    /// 排序
    /// </summary>
    public int sortId { get; set; }
    /// <summary>
    /// Top oe Normal
    /// </summary>
    public bool bTop { get; set; }

    /// <summary>
    /// 機器Id
    /// </summary>
    public int slotId { get; set; }
    /// <summary>
    /// 機器類型
    /// </summary>
    public int slotType { get; set; }
    /// <summary>
    /// 最高贏分
    /// </summary>
    public double highScore { get; set; }
    /// <summary>
    /// 最高贏分是否為最新
    /// </summary>
    public bool bHighScoreNew { get; set; }
    /// <summary>
    /// JP機器Id
    /// </summary>
    public int JPSlotId { get; set; }
    /// <summary>
    /// JP機器類型
    /// </summary>
    public int JPSlotType { get; set; }
    /// <summary>
    /// JP最高贏分
    /// </summary>
    public double JPHighScore { get; set; }
    /// <summary>
    /// JP最高贏分是否為最新
    /// </summary>
    public bool bJPHighScoreNew { get; set; }
    /// <summary>
    /// 獲得狀態
    /// </summary>
    public bool[] achievementsGet { get; set; }
    /// <summary>
    /// 新狀態
    /// </summary>
    public bool[] achievementsNew { get; set; }
}
public class SlotAchievementPanel : UIPanel { }
public class UIRequest_stampCompletePanel : UIRequest
{
    public UIRequest_stampCompletePanel(int cid = 0, Json datas = null, bool auto = true )
    {
        ShowData = new object[] { cid, datas, auto };
    }

    public override string Path
    {
        get
        {
            if (MainControl.Instance.IsPortrait)
            {
                return "prefabs/UI/BonusStamp/BonusStampsCompletePanel_Portrait";
            }
            return "prefabs/UI/BonusStamp/BonusStampsCompletePanel";
        }
    }
}

public class BonusStampCompletePanel : UIPanel
{
    [Comment("噴錢幣", CommentType.Info)]
    public GameObject CoinEffect;
    [Comment("金額Tx", CommentType.Info)]
    public Text MoneyTx;
    [Comment("獎勵的Img", CommentType.Info)]
    public RawImage Img;
    [Comment("獎勵圖", CommentType.Info)]
    public GameObject[] ImagObjAry;//0-stamp;1-money

    private int _cid;
    private int _bid;
    private Json _datas;
    private bool _clickLock;

    private void closeUI(object[] param = null)
    {
        OnClick_Comple(true); 
    }

    protected override void ImplementAwake()
    {
        base.ImplementAwake();
    }

    /// <summary>
    /// 倒數時間、方法區
    /// </summary>
    protected override IEnumerator ImplementReadyShow(object[] showData)
    {
        CSAudio.Play(704);
        _clickLock = false;
        MainControl.Instance.HideMask(MainControl.MaskType.Empty);
        if (BonusStampsData.AutoShowPanel)
            BonusStampsData.Event.AddCallback(UpdateStampsType.ClearStampPanl, closeUI);
        _cid = (int)showData[0];
        _datas = (Json)showData[1];
        _bid = GameDatasManager.Get<BonusStampsData>().InActivityBookID();
        MissionData.Event.DispatchCallback(UpdateMissionType.ProgressUpdate);
        yield break;
    }

    /// <summary>
    /// UI設定區
    /// </summary>
    protected override IEnumerator ImplementShow()
    {
        setUI();
        yield break;
    }

    /// <summary>
    /// 設定UI數值
    /// </summary>
    private void setUI()
    {
        if (_cid != 0)
        {
            ImagObjAry[0].SetActive(true);
            ImagObjAry[1].SetActive(false);
            StampBookMethod.SetCollectionImg(_cid, Img);
            MoneyTx.text = countMoney().ExFormatNumberWithComma();
        }
        else
        {
            ImagObjAry[0].SetActive(false);
            ImagObjAry[1].SetActive(true);
            MoneyTx.text = countMoney().ExFormatNumberWithComma();
        }

    }

    /// <summary>
    /// 計算金額
    /// </summary>
    private double countMoney()
    {
        if (_cid != 0)
        {
            return GameDatasManager.Get<BonusStampsData>().CountRewardMoney(CSSettingsV3.StampBook.Collection[_cid].Reward);
        }
        else
        {
            return GameDatasManager.Get<BonusStampsData>().CountRewardMoney(CSSettingsV3.StampBook.GetStampBookReward(GameDatasManager.Get<BonusStampsData>().CurBookID));
        }
    }

    /// <summary>
    /// 關閉時的行為
    /// </summary>
    protected override void ImplementDestroy()
    {
        base.ImplementDestroy();
    }

    /// <summary>
    /// 點YES時
    /// </summary>
    public void OnClick_Comple(bool auto = false)
    {
        if (_clickLock) return;
        _clickLock = true;
        
        BonusStampsData.Event.RemoveCallback(UpdateStampsType.ClearStampPanl, closeUI);
        GameDatasManager.Get<BonusStampsData>().StopWaitPanl();
        
        if(!auto)CSAudio.Play(712);
        CoroutineV2.Single(getAward(_datas)).Start();
    }

    /// <summary>
    /// 獲得獎勵
    /// </summary>
    private IEnumerator getAward(Json data)
    {
        MainControl.Instance.ShowMask();
        IResourceItem[] items = Engine.Resource.ResourceManager.GetResoureItemsFromServer(data);

        List<IEnumerator> routines = new List<IEnumerator>();
        float sec = 0.85f;
        if (items != null)
        {
            foreach (IResourceItem item in items)
            {
                if (routines.Count > 0)
                {
                    routines.Add((IEnumerator)CoroutineV2.Serial(CoroutineV2.WaitTime(sec),
                                                  EffectItemFly.Show(gameObject,item.ResourceType, null, transform.position)));
                }
                else
                {
                    routines.Add(EffectItemFly.Show(gameObject, item.ResourceType, null, transform.position));
                }
            }
        }
        yield return CoroutineV2.Parallel(routines).Start(gameObject);
        ResourceManager.AddResourceItems(items);
        CSAudio.StopSound();
        MainControl.Instance.HideMask();
        CoroutineV2.StopCoroutinesBy(gameObject);
        Close();
    }

    public static Coroutine ShowUI(GameObject parent, int cid = 0, Json datas = null)
    {
        var request = new UIRequest_stampCompletePanel(cid, datas);
        Debug.Log("集郵完成:" + BonusStampsData.AutoShowPanel);
        if (BonusStampsData.AutoShowPanel)
            return CoroutineV2.Single(UIManager.Instance.CreateThenShow(parent, request)).Start();
        else
            return CoroutineV2.Single(UIManager.Instance.CreateThenShowWaiting(parent, request)).Start();
    }

    public static IEnumerator ShowUIRoutines(GameObject parent, int cid = 0)
    {
        var request = new StampCollection_reward(cid);
        yield return NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(request);
        var result = request.Result;
        if (result.IsValid)
        {
            GameDatasManager.Get<BonusStampsData>().SetCollReward(cid, 2);
            yield return ShowUI(parent, cid, result.Data);
        }
        else
        {
            if (result.Status == (int)ResponseStatus.NetworkError) yield break;
            CSMessage.NetError(request.Method, result.Status);
        }
    }

    public static IEnumerator ShowBookUIRoutines(GameObject parent, int bid)
    {
        var request = new StampBook_RewardRequest(bid);
        yield return NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(request);
        var result = request.Result;
        if (result.IsValid)
        {
            IResourceItem[] ResourceList = ResourceManager.GetResoureItemsFromServer(result.Data);
            GameDatasManager.Get<BonusStampsData>().Reward = 2;
            yield return ShowUI(parent, 0, result.Data);
        }
        else
        {
            if (result.Status == (int)ResponseStatus.NetworkError) yield break;
            CSMessage.NetError(request.Method, result.Status);
        }
    }
}
