/*
 * Shows a single bonus-stamp slot roller for one stamp. On open it reads the stamp id and an
 * optional server result, fills in the name and rarity stars, and builds reels of symbol objects
 * from the stamp-book wheel settings. If a result came with the panel, the spin starts on its own;
 * otherwise the spin button sends a use request and spins with the returned result. Spin starts
 * each reel, waits, then Stop gives every reel the result and waits for all of them to settle.
 * After that, stamp-data listeners get the spin data and the panel closes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using Engine;
using Engine.GameDatas;

using Common.Data;
using Common.Net;
using Common.Settings;
using Common.Audio;

using HeavyDutyInspector;

public class BonusStampsRoller : UIPanel
{
    /// <summary>
    /// Cleared when a stop begins and set again once every reel reports its animation fully ended,
    /// so it acts as the done flag for the whole roller.
    /// </summary>
    protected bool IsRunAniEndComple = true;

    /// <summary>
    /// Reels keyed by 1-based layer index, each layer mapping a 1-based reel index to its reel
    /// object; SetReelStopParam walks every layer through this map.
    /// </summary>
    protected Dictionary<int, Dictionary<int, GameObject>> AllReelDicByLayer = new Dictionary<int, Dictionary<int, GameObject>>();
    //目前控制的Reel
    public int LayerNum = 1;
    /// <summary>
    /// Visible rows per reel. Each reel is built with two more symbols than this, and a stop fills
    /// all of these rows with the same result.
    /// </summary>
    public int RollerRowNum = 1;
    public int RollerColumnNum = 1;

    [Comment("Symbols")]
    private Sprite[] Symbols;
    /// <summary>
    /// These size tables are indexed by reelIndex - 1, so each needs at least RollerColumnNum
    /// entries; with the single entries here only one reel can be built.
    /// </summary>
    private Vector2[] SymbolWH = new Vector2[] { new Vector2(260, 260) };
    private Vector2[] SymbolContentWH = new Vector2[] { new Vector2(260, 260) };
    private Vector2[] SymbolContentSpaceXY = new Vector2[] { new Vector2(0, 260) };
    private Vector2[] ReelXY = new Vector2[] { new Vector2(0, 330) };

    [Comment("放所有輪軸的元件")]
    public GameObject AllReelObj;
    [Comment("郵票名稱")]
    public Text NameTx;
    [Comment("星星")]
    public GameObject[] Stars;
    [Comment("bonusSpin按鈕")]
    public SimpleButton BonusSpinBtn;
    [Comment("bonusTip")]
    public GameObject BonusTip;

    /// <summary>
    /// Loaded from a resource prefab in initUI; SetData copies its first five sprites, so it must
    /// be set before SetData runs.
    /// </summary>
    private BonusStampSymbolSource symbolSource;
    private Json spinData;
    /// <summary>
    /// Read by Spin for each reel's run and for the wait before stopping, so it must be assigned
    /// before a spin starts.
    /// </summary>
    public Type1SpinSetting SpinSettingParam = null;
    public float TotalTime = 0;

    #region _Scripts_Slot_RollerT1_Def_Properties
    public Dictionary<int, int> ReelStopSound { get; set; }
    private int RollerResult { get; set; }

    protected bool IsRunAni = false;
    /// <summary>
    /// Points at one layer's reels. CreatRoller leaves it on the last layer built, and
    /// SetReelStopParam resets it to layer 1, which Spin, GetReel and CheckReelAllStop then use.
    /// </summary>
    protected Dictionary<int, GameObject> ReelDic { get; set; }
    /// <summary>
    /// Random starting symbol index for each reel, picked in SetData.
    /// </summary>
    private Json RollerRow1 { get; set; }
    public Dictionary<int, Vector2> SymbolTypeWithWH { get; protected set; }
    public Dictionary<int, int> SymbolTypeInLayer { get; set; }
    public Json RollerData { get; set; }

    private GameObject mcReelPrefab { get; set; }
    private GameObject mcSymbolPrefab { get; set; }
    #endregion

    private int _auto;
    private int _sid;
    /// <summary>
    /// Makes SetData run once per panel instance, so calling initUI again does not build the reels
    /// twice.
    /// </summary>
    private bool _isInit { get; set; }

    protected override void ImplementAwake()
    {
        base.ImplementAwake();
    }

    protected override IEnumerator ImplementReadyShow(object[] showData)
    {
        BonusTip.SetActive(true);
        // showData holds the stamp id first and an optional server result second; the result's
        // [0][0] entry is the symbol id to stop on.
        _sid = (int)showData[0];
        if (showData[1] != null)
        {
            this.spinData = (Json)showData[1];
            this.RollerResult = (int)this.spinData[0][0];
            // A nonzero result means the spin was decided before the panel opened, so it
            // auto-spins; zero or no result leaves the panel waiting for the button.
            _auto = (this.RollerResult == 0) ? 0 : 1;
        }

        initUI();

        yield break;
    }

    protected override IEnumerator ImplementShow()
    {
        //auto轉轉
        if (_auto == 1)
        {
            yield return CoroutineV2.Single(showSpin(this.RollerResult)).Start(null);
        }

        yield break;
    }

    public void SetData()
    {
        if (_isInit)
        {
            return;
        }

        int rowCount = 5;

        Symbols = new Sprite[rowCount];
        for (int i = 0; i < rowCount; i++)
            Symbols[i] = symbolSource.Symbols[i];

        Json reel = new Json();
        reel["reel"] = Json.Parse("[]");
        reel["slot"] = Json.Parse("[]");

        this.RollerData = Json.Parse("[]");

        this.RollerRow1 = Json.Parse("[]");
        // Each reel reads its symbol list from the wheel settings at key reelIndex + 1 and gets a
        // random start index from GetInt(0, Count - 1).
        for (int reelIdx = 0; reelIdx < RollerColumnNum; reelIdx++)
        {
            var symbols = (Json)CSSettingsV3.StampBook.WheelClient[reelIdx + 1]["symbol_list"];
            this.RollerData[reelIdx] = symbols;
            this.RollerRow1.AddItem(RandomEx.GetInt(0, symbols.Count - 1));
        }

        this.CreatRoller();

        _isInit = true;
    }

    /// <summary>
    /// Loads the reel and symbol prefabs. For each layer and reel it creates and places a reel
    /// object and gives it its symbol list and start index. It then fills the reel with
    /// RollerRowNum + 2 symbol objects, whose sprites are taken in order from the reel's
    /// first-creation list.
    /// </summary>
    private void CreatRoller()
    {
        this.mcReelPrefab = (GameObject)Resources.Load("prefabs/UI/BonusStamp/McReelType_bs");
        this.mcSymbolPrefab = (GameObject)Resources.Load("prefabs/UI/BonusStamp/McSymbolType_bs");

        for (int layerIndex = 1; layerIndex <= this.LayerNum; layerIndex++)
        {
            this.ReelDic = new Dictionary<int, GameObject>();

            for (int reelIndex = 1; reelIndex <= this.RollerColumnNum; reelIndex++)
            {
                //一個Prefab（Reel）的RollerRow
                GameObject ReelPrefab = this.AllReelObj.ExAddChild(this.mcReelPrefab);
                BonusStampsReel ReelScript = ReelPrefab.GetComponent<BonusStampsReel>();
                ReelScript.CreateReel(
                    reelIndex,                                                   //ReelIndex
                    layerIndex,                                                  //層index
                    this.SymbolContentSpaceXY[reelIndex - 1],       //第一個Content的XY
                    this.ReelXY[reelIndex - 1]                       //Reel的XY   
                );
                ReelScript.SetReelContent(this.RollerData[reelIndex - 1]);
                ReelScript.SetShowIndex((int)RollerRow1[reelIndex - 1]);

                this.ReelDic.Add(reelIndex, ReelPrefab);            //取得
                int creatRowCount = RollerRowNum + 2;
                List<int> getFirstCreatResult = ReelScript.GetFirstCreat(creatRowCount);
                for (int SymbolIndex = 1; SymbolIndex <= creatRowCount; SymbolIndex++)
                {
                    GameObject SymbolPrefab = ReelScript.AllSymbol.ExAddChild(this.mcSymbolPrefab);    //一個Prefab（Symbol）
                    SymbolType_bs SymbolScript = SymbolPrefab.GetComponent<SymbolType_bs>();
                    //SymbolDicIndex：Symbol的放置index
                    int SymbolDicIndex = (SymbolIndex - 1) * this.RollerColumnNum + (reelIndex - 1) - RollerColumnNum;
                    //設定Symbol參數和所有Symbol的屬性（type,type,play）


                    SymbolScript.SetIniData(SymbolIndex, SymbolDicIndex, layerIndex, SymbolTypeInLayer, Symbols, SymbolTypeWithWH);
                    // The key mixes row and reel and is shifted back by one row. With one column
                    // and RollerRowNum 1, the three symbols get keys -1, 0 and 1, and the second
                    // map links each 1-based row to its key.
                    ReelScript.SymbolDicInRoller.Add(SymbolDicIndex, SymbolPrefab);
                    ReelScript.SymbolDicInReelByInRollerIndex.Add(SymbolIndex, SymbolDicIndex);

                    SymbolScript.SetPosData(this.SymbolContentSpaceXY[reelIndex - 1],
                                            SymbolWH[reelIndex - 1],
                                            SymbolContentWH[reelIndex - 1],
                                            SymbolType_bs.dir.D);

                    //直接換圖
                    SymbolScript.SetSprite(SymbolScript.Mg, getFirstCreatResult.ExRemoveAt(0));
                }
            }
            // ReelDic is replaced on each layer pass, so after the loop it still refers to the
            // last layer.
            this.AllReelDicByLayer.Add(layerIndex, this.ReelDic);
        }
    }

    /// <summary>
    /// Starts the reels one by one, 0.2 seconds apart, counting from ReelDic. It then waits the
    /// setting's CanStopRunTime and runs Stop to land the reels on RollerResult.
    /// </summary>
    public IEnumerator Spin()
    {
        CSAudio.Play(708);
        CSAudio.Play(711);//郵票轆轆

        this.IsRunAni = true;

        for (int i = 1; i <= this.ReelDic.Count; i++)
        {
            // GetReel adds one back, so loop counter i selects reel i.
            var reel = this.GetReel(i - 1);

            reel.RunAni(this.SpinSettingParam, false);

            if (i != this.ReelDic.Count)
                yield return new WaitForSeconds(0.2f);
        }

        yield return CoroutineV2.WaitTime(SpinSettingParam.CanStopRunTime).Start(null);

        yield return this.Stop();
    }

    /// <summary>
    /// Marks the roller as stopping and launches one stop coroutine per reel in order 1..N, with
    /// delays of 0, 0.2, 0.4 seconds and so on. It then waits until every reel's animation has
    /// fully ended; with three reels, reel 3 begins stopping 0.4 seconds after reel 1.
    /// </summary>
    public IEnumerator Stop()
    {
        this.SetRollerStopParam(this.RollerResult);

        Json OrderReels = new Json();
        Json Delays = new Json();

        for (int i = 0; i < this.RollerColumnNum; i++)
        {
            OrderReels[i] = (i + 1);
            Delays[i] = i * 0.2f;
        }

        List<int> needCheckStopIndex = new List<int>();
        // The stop coroutines run side by side, each owned by this panel; this method only waits
        // on CheckReelAllStop.
        for (int i = 0; i < this.RollerColumnNum; i++)
            CoroutineV2.Single(this.DelayToStop(i, OrderReels, Delays, needCheckStopIndex)).Start(this);

		yield return CoroutineV2.Single(this.CheckReelAllStop(OrderReels)).Start(this);
    }

    /// <summary>
    /// Waits its delay, hands the reel its stop data, then waits for the reel's own end flag before
    /// running the per-reel end hook.
    /// </summary>
    private IEnumerator DelayToStop(int order, Json orderReels, Json delays, List<int> allCheckStopIndex)
    {
        //Reel的Index
        int reelIndex = (int)orderReels[order];
        //Delay時間
        float delay = (float)delays[order];
        BonusStampsReel ReelScript = this.ReelDic[reelIndex].transform.GetComponent<BonusStampsReel>();

        //判斷滾輪有沒有delay
        if (delay != 0)
            yield return CoroutineV2.WaitTime(delay).Start(ReelScript);

        //Reel的停止參數設定
        this.SetReelStopParam(reelIndex);

        //是否有完成Reel動畫
        while (!ReelScript.IsRunAniEndComple)
            yield return null;

        //Reel動畫結束檢查
        yield return CoroutineV2.Single(this.ReelAniEndToRunBeforBounce(reelIndex)).Start(this);
    }

    protected void SetRollerStopParam(int results)
    {
        this.RollerResult = results;

        this.IsRunAni = false;
        this.IsRunAniEndComple = false;
    }

    /// <summary>
    /// Every visible row of the reel gets the same symbol id, RollerResult, and this stop data goes
    /// to the reel at this index on every layer.
    /// </summary>
    protected void SetReelStopParam(int reelIndex)
    {
        //所有Reel使用的停止參數
        var RollerRow = new List<int>();
        for (var i = 0; i < this.RollerRowNum; i++)
        {
            RollerRow.Add(this.RollerResult);
        }
        int[] submitReelResult = RollerRow.ToArray();

        //帶入每一層的每一個Symbol的種類
        foreach (var layer in this.AllReelDicByLayer)
        {
            this.ReelDic = this.AllReelDicByLayer[layer.Key];
            var ReelScript = ReelDic[reelIndex].GetComponent<BonusStampsReel>();
            ReelScript.SettingStop(submitReelResult, new Json(), 0, false);
        }
        // Restores layer 1 because the loop left ReelDic on the last layer it visited.
        this.ReelDic = this.AllReelDicByLayer[1];
    }

    /// <summary>
    /// Polls each reel in stop order every frame until its animation has fully ended; only then is
    /// the roller-wide flag set.
    /// </summary>
    protected virtual IEnumerator CheckReelAllStop(Json orderReels)
    {
        for (int i = 0; i < this.RollerColumnNum; i++)
        {
            var reelIndex = (int)orderReels[i];
            var Reel = this.ReelDic[reelIndex].GetComponent<BonusStampsReel>();
            while (!Reel.IsReelAniAllEnd)
                yield return null;
        }

        //這次的滾動已結束
        this.IsRunAniEndComple = true;
    }

    //檢查是否要BeforBounce
    protected virtual IEnumerator ReelAniEndToRunBeforBounce(int reelIndex)
    {
        // Empty hook for subclasses; DelayToStop waits on it after each reel finishes.
        yield break;
    }

    //use index to get reel
    private BonusStampsReel GetReel(int index)
    {
        // The index is 0-based while the reel keys are 1-based.
        return this.ReelDic[index + 1].GetComponent<BonusStampsReel>();
    }

    private SymbolType_bs GetSymbol(int index)
    {
        var reel = this.GetReel(index);
        return reel.SymbolDicInRoller[index].GetComponent<SymbolType_bs>();
    }

    protected override void ImplementDestroy()
    {
        // Stops coroutines started with this panel as owner, such as the per-reel stop routines.
        CoroutineV2.StopCoroutinesBy(this, true);
    }

    //===============郵票轆轆==================//
    private void initUI()
    {
        // The button can be used only when no result came with the panel.
        BonusSpinBtn.interactable = (_auto == 0);

        //滾輪素材
        GameObject SymbolSource = (GameObject)Resources.Load("prefabs/UI/BonusStamp/BonusStampSource");
        symbolSource = SymbolSource.GetComponent<BonusStampSymbolSource>();

        NameTx.text = CSSettingsV3.StampBook.Stamp[_sid].Name;

        //Star
        int starNum = CSSettingsV3.StampBook.Stamp[_sid].Rare;
        for (int i = 0; i < Stars.Length; i++)
        {
            Stars[i].SetActive(i < starNum);
        }

        //轉輪
        SetData();
    }
    /// <summary>
    /// Sends the use request for this stamp. On success the returned data becomes spinData, its
    /// [0][0] id is spun, and the stamp is then marked used in local data. On failure a network
    /// error message is shown instead.
    /// </summary>
    private IEnumerator callUseBonus()
    {
        var request = new StampUse_bonusRequest(_sid);
        yield return EngineU5.NetManagerV2.NetManager<Common.Net.Internal.CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(request);

        var result = request.Result;
        if (result.IsValid)
        {
            var data = result.Data;
            this.spinData = data;

            //開始輪輪
            yield return CoroutineV2.Single(showSpin((int)data[0][0]));

            //寫入已使用
            GameDatasManager.Get<BonusStampsData>().UseBonusStamp(_sid);
        }
        else
        {
            CSMessage.NetError(request.Method, result.Status, string.Empty);
        }

        yield break;
    }

    /// <summary>
    /// Hides the tip, spins to id, passes spinData to the stamp-data listeners and closes the
    /// panel, so each panel serves a single spin.
    /// </summary>
    private IEnumerator showSpin(int id)
    {
        BonusTip.SetActive(false);

        this.RollerResult = id;
        yield return CoroutineV2.Single(this.Spin()).Start(null);

        //轆轆中獎後，更新StampsData
        BonusStampsData.Event.DispatchCallback(UpdateStampsType.UpdateAfterRoller, new object[] { this.spinData });

        this.Close(null);
    }
    public void OnClick_bonusSpin()
    {
        CSAudio.Play(707);
        // Disabled before the request is sent, so further clicks during the request cannot start a
        // second one.
        BonusSpinBtn.interactable = false;
        CoroutineV2.Single(callUseBonus()).Start(null);
    }
    //=================================//
    public static Coroutine ShowUI(GameObject parent, int sid, Json data = null)
    {
        // Packs the stamp id and optional result into the request whose show data reaches
        // ImplementReadyShow.
        var request = new UIRequest_StampsRollerPanel(sid, data);
		return CoroutineV2.Single(UIManager.Instance.CreateThenShow(parent, request)).Start(null);
    }
}
