/*
 * Runs a 5-column, 4-row reel set whose spins can carry a respin bonus, along with the respin and
 * jackpot UIs that CreatOtherUI builds. When the run data has no "bonus" entry, reels stop through
 * the base logic and ready-hand effects follow each column. With a bonus, column 1 stops first and
 * its bounce end starts RunReSpin. Columns 2–5 wait in DelayToStop until RunReSpin sets Reel1Stop
 * after loading respin data. EndReSpin is read by OtherCheckReelAllStop and keeps the spin open
 * until RunReSpin finishes. SaNoShowAni, cleared on each spin, lists the cells whose symbol
 * animation showCurSymbolAni skips.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Common.Settings;
using UnityEngine;

/// <summary>
/// 滾輪
/// </summary>

public class Roller_16 : RollerType1
{
    [HeavyDutyInspector.Comment("ReSpinRoller", order = 0)]
    public GameObject ReSpinRollerContent;

    [HeavyDutyInspector.Comment("AniBg", order = 0)]
    public GameObject AniBg;

    private const string ReSpinRollerPath = "Slot/UI/BonusGame/Bonus16/ReSpinRoller_16";
    private BaseMainState ReSpinState;
    private ReSpinRoller_16 ReSpinRoller;

    private const string JpRollerPath = "Slot/UI/BonusGame/Bonus16/JpRoller_16";

    /// <summary>
    /// Duration passed to ReelMoveOneSymbolDistance when CheckReelMove shifts column 1 by one
    /// symbol.
    /// </summary>
    [HeavyDutyInspector.Comment("ReelMoveT", order = 0)]
    public float ReelMoveT = 1f;

    //---
    private bool EndReSpin;

    /// <summary>
    /// Handshake flag: DelayToStop clears it for columns 2–5 during a bonus and waits, and
    /// RunReSpin sets it once respin data is loaded, which releases those columns.
    /// </summary>
    private bool Reel1Stop;
    private GameObject BgAni;
    /// <summary>
    /// Slot indices whose animation showCurSymbolAni skips during a bonus; filled by RunReSpin and
    /// CheckSaSymbolBaseAni.
    /// </summary>
    private List<int> SaNoShowAni = new List<int>();

    //---
    protected override float AllLinWinShowTime
    {
        get
        {
            return 2f;
        }
    }

    public JpState_16 JpState { get; private set; }
    public JpRoller_16 JpRoller { get; private set; }

    /// <summary>
    /// Slot results are indexed row by row across 5 columns, so column c, row r is (c-1) + r*5; for
    /// example, column 3, row 2 is index 12.
    /// </summary>
    protected override void SetParams()
    {
        RollerRowNum = 4;
        RollerColumnNum = 5;
        maskXY = new Vector2(0f, -36f);
        SymbolContentWH = new Vector2[5]
        {
            new Vector2(160f,120f),
            new Vector2(160f,120f),
            new Vector2(160f,120f),
            new Vector2(160f,120f),
            new Vector2(160f,120f)
        };
        SymbolWH = new Vector2[5]
        {
            new Vector2(160f,120f),
            new Vector2(160f,120f),
            new Vector2(160f,120f),
            new Vector2(160f,120f),
            new Vector2(160f,120f)
        };
        SymbolContentSpaceXY = new Vector3[5]
        {
            new Vector2(0f,120f),
            new Vector2(0f,120f),
            new Vector2(0f,120f),
            new Vector2(0f,120f),
            new Vector2(0f,120f)
        };
        // Columns sit 172 units apart, from -346 to 342, all at height 178.
        ReelXY = new Vector3[5]
        {
            new Vector2(-346f,178f),
            new Vector2(-174f,178f),
            new Vector2(-2f,178f),
            new Vector2(170f,178f),
            new Vector2(342f,178f)
        };
        // Symbol type 1 is placed in layer 2 and sized 162x162 instead of the columns' 160x120.
        SymbolTypeInLayer = new Dictionary<int, int>() { { 1, 2 } };
        SymbolTypeWithWH = new Dictionary<int, Vector2>() { { 1, new Vector2(162f, 162f) } };

        ReadyHandSymbolType = new int[]{1};
        ReadyHandSymbolTypeOfNum = new int[]{1};
        WillShowReadyHandSymbolMaximum = new int[]{1,1,1,1,1};

        //---
        AllWinFreeGameSymbolNum = 5;    //連線走SYMBOL資料的數字(相同)（可增加順序）
        WinFreeGameNum = 3;   //最少獲得可觸發的數量  (會影響到增加免費遊戲的次數)
        FreeGameSoundIsUp = true;   //是否走上限的免費遊戲的聲音邏輯
    }

    protected override void LoadNeedPrefab()
    {
        mcReelPrefab = Resources.Load<GameObject>("Slot/UI/Reel/ReelByRoller_16");
        mcSymbolPrefab = Resources.Load<GameObject>("Slot/UI/Symbol/McSymbolType_1");
    }

    /// <summary>
    /// The respin UI is built before the jackpot UI, and each step's coroutine is yielded, so every
    /// state fetches its GameInData only after its roller exists and that data is then handed to
    /// the roller's SetData.
    /// </summary>
    public override IEnumerator CreatOtherUI()
    {
        //  專屬UI 的路徑 和 要放置的 名稱
        ReSpinState = ((BaseMainState)_baseState).OnReSpinState;
        ReSpinState.SetData(_controller, _setting, ReSpinRoller);

        // ReSpinRoller is assigned by this callback, so it is usable only after this yield.
        yield return CoroutineV2.Single(BaseGameUI.Create(
            ReSpinRollerContent,
            ReSpinRollerPath,
            _controller,
            ReSpinState,
            _setting,
            (x) => { ReSpinRoller = (ReSpinRoller_16)x; })).Start();

        ((ReSpinState_16)ReSpinState).SetParentParam(_baseState.TypeGame, this, ReSpinRoller);

        yield return CoroutineV2.Single(ReSpinState.GetGameInData()).Start();

        ReSpinRoller.SetData(new object[1] { ReSpinState.GameInData });


        //JP動畫特殊創建
        JpState = (JpState_16)Activator.CreateInstance(Type.GetType("JpState_" + _setting.ID));

        // JpState was created by reflection from "JpState_" plus the setting ID, so ID 16 gives
        // JpState_16, and the cast needs that type to be JpState_16 or derived. Its UI is placed
        // under the controller's bonus game content, not under this roller.
        yield return CoroutineV2.Single(BaseGameUI.Create(
            _controller.SlotBonusGameContent,
            JpRollerPath,
            _controller,
            JpState,
            _setting,
            (x) => { JpRoller = (JpRoller_16)x; })).Start();

        JpState.SetData(_controller, _setting, JpRoller);


        JpState.ReSpinState = (ReSpinState_16)ReSpinState;
        yield return CoroutineV2.Single(JpState.GetGameInData()).Start();

        JpRoller.SetData(new object[1] { JpState.GameInData });
    }

    /// <summary>
    /// The effect is added only while AniBg is empty, so repeated shows don't stack copies. MAIN
    /// gets effect 8 and any other type gets effect 9, chosen on the first call only.
    /// </summary>
    protected override IEnumerator ImplementShow()
    {
        //主背景特效
        if (AniBg.transform.childCount == 0)
        {
            if (_baseState.TypeGame == GameType.MAIN)
            {
                AniBg.ExAddChild(_controller.GetSlotEffect(8).GetChild(0).gameObject);
            }
            else
            {
                AniBg.ExAddChild(_controller.GetSlotEffect(9).GetChild(0).gameObject);
            }
        }
        yield break;
    }

    /// <summary>
    /// The ready-hand callbacks are registered only when the current run data has no bonus entry.
    /// </summary>
    public override IEnumerator Spin()
    {
        SaNoShowAni.Clear();
        if (_baseState.GameRunData["bonus"] == null)
        {
            SlotCommonData.RollerEvent.AddCallback(RollerRunType.READY_HAND_RUN, ReadyHandAniRun);
            SlotCommonData.RollerEvent.AddCallback(RollerRunType.READY_HAND_STOP, ReadyHandAniStop);
        }

        return base.Spin();
    }

    protected override void SetParamBeforeSpin()
    {
        base.SetParamBeforeSpin();

        //進入reSpin後 要顯示出中文滿版
        if (_baseState.GameRunData["bonus"] == null)
        {
            // True lets OtherCheckReelAllStop pass as soon as the reels stop. False holds it until
            // RunReSpin sets it at its end.
            EndReSpin = true;
            return;
        }
        EndReSpin = false;
    }

    public override IEnumerator Stop(Json results, Json readyHand = null)
    {
        //轉動時還沒有結果: 停輪時才知道要不要等 ReSpin
        EndReSpin = _baseState.GameRunData["bonus"] == null;
        return base.Stop(results, readyHand);
    }

    /// <summary>
    /// Callers must pass the column number as param[0]. It selects the child "Column{n}" of effect
    /// 1, for example "Column3", and a missing child is ignored.
    /// </summary>
    private void ReadyHandAniRun(object[] param = null)
    {
        int i = (int)param[0];

        Transform tran = _controller.GetSlotEffect(1).Find("Column" + i.ToString());

        if (tran != null)
        {
            tran.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Counterpart of ReadyHandAniRun that hides the same "Column{n}" child.
    /// </summary>
    private void ReadyHandAniStop(object[] param = null)
    {
        int i = (int)param[0];

        Transform tran = _controller.GetSlotEffect(1).Find("Column" + i.ToString());

        if (tran != null)
        {
            tran.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Checks rows 0–2 of the column: for reelIndex 3 the indices are 2, 7 and 12. Each cell
    /// holding 1 gets animation "2" unless a click stop is under way, and one cell is handled per
    /// frame.
    /// </summary>
    protected override IEnumerator ReadyHandGotNumToRun(int reelIndex)
    {
        int id = 0;
        for (int i = 0; i < 3; i++)
        {
            id = reelIndex - 1 + (i * 5);

            if ((int)_baseState.GameRunData["slot"][id] == 1 && !GetIsClickStop())
            {
                StartCoroutine(showAniInSymbol(id, "2"));
            }

            yield return null;
        }
        yield break;
    }

    //點擊後要停下來
    public override IEnumerator ClickStop(Json results)
    {
        // Without a bonus the usual click stop applies. With one, base.Stop is called directly,
        // which bypasses this class's Stop override, so EndReSpin keeps its current value.
        if (_baseState.GameRunData["bonus"] == null)
        {
            yield return base.ClickStop(results);
        }
        else
        {
            yield return base.Stop(results, null);
        }
    }

    /// <summary>
    /// Sets BonusData on column 1's reel in every layer: 1 when slot[0] is 3, otherwise -1. The
    /// layer is switched on each iteration, so BackReelListToLayerOne must run afterwards to make
    /// layer one active again.
    /// </summary>
    void CheckChangeReelParam()
    {
        bool IsF = (int)_baseState.GameRunData["slot"][0] == 3;   //是否為F
        int FBonusData = (IsF) ? 1 : -1;      //強制為F或強制不為F

        foreach (var item in AllReelDicByLayer)
        {
            SetUseReelList(item.Key);
            ReelByRoller_16 SetReel = (ReelByRoller_16)GetReelType(1);
            SetReel.BonusData = FBonusData;
        }
        BackReelListToLayerOne();
    }

    /// <summary>
    /// Column 1, and every column in a spin without a bonus, use the base stop sequence; column 1
    /// with a bonus runs CheckChangeReelParam first. Columns 2–5 with a bonus wait for Reel1Stop
    /// instead, then set their stop parameters and wait for the run animation to finish. After that
    /// they reset the ready-hand index, restore the stop button and wait for the pre-bounce
    /// animation.
    /// </summary>
    protected override IEnumerator DelayToStop(int order, Json orderReels, Json delays, List<int> allCheckStopIndex)
    {
        int reelIndex = (int)orderReels[order];
        ReelBase reel = GetReelType(reelIndex);

        if (reelIndex == 1 || _baseState.GameRunData["bonus"] == null)
        {
            //更改其他滾輪的F圖
            if (_baseState.GameRunData["bonus"] != null)
            {
                CheckChangeReelParam();
            }
            yield return base.DelayToStop(order, orderReels, delays, allCheckStopIndex);
            yield break;
        }
        // Cleared here and set by RunReSpin, so these columns cannot land before the respin data
        // is loaded.
        Reel1Stop = false;
        while (!Reel1Stop) { yield return null; }

        SetReelStopParam(reelIndex);

        while (!reel.IsRunAniEndComple)  //判斷真的到結束的距離
        {
            yield return null;
        }
        IsRunReadyHandIndex = -1;
        _controller.RecoverStopButton();
        CoroutineV2.Single(BeforBounceRun(reelIndex)).Start();
        while (!reel.BeforBounceAniEnd)
        {
            yield return null;
        }
    }

    /// <summary>
    /// With a bonus, the end of column 1's bounce starts RunReSpin without waiting for it, so the
    /// stop sequence goes on while the respin plays. Every other case uses the base behaviour.
    /// </summary>
    protected override IEnumerator ReelAniEndToRunAfterBounce(int reelIndex)
    {
        if (_baseState.GameRunData["bonus"] == null || reelIndex != 1)
        {
            yield return CoroutineV2.Single(base.ReelAniEndToRunAfterBounce(reelIndex)).Start();
        }
        else if (reelIndex == 1)
        {
            CoroutineV2.Single(RunReSpin()).Start();
        }
    }

    /// <summary>
    /// With a bonus, the spin counts as fully stopped only after RunReSpin sets EndReSpin.
    /// </summary>
    protected override bool OtherCheckReelAllStop()
    {
        return EndReSpin;
    }

    //line by line 的走的演出
    private IEnumerator RunReSpin()
    {
        //freeSpin starts
        if (_baseState.TypeGame == GameType.FREESPIN && _baseState.GameRunData["bonus"][0].Count == 3)
        {
            // In free spin, when bonus[0] holds three entries, column 1 is first shifted one
            // symbol.
            yield return CoroutineV2.Single(CheckReelMove()).Start();
        }

        // Order matters: the intro on cell 0 plays and is removed, and columns 2–5 are hidden in
        // all layers. Respin data is then fetched, and only after that does Reel1Stop release the
        // waiting columns, before the full-screen respin UI runs.
        SlotController.SlotSoundPool.Play(16133); //左上角開始顯示動畫 聲音
        yield return CoroutineV2.Single(AddChangeAniObj(0, "5", 3)).Start();   //最先開始的地方 角色出現
        _controller.GetSlotEffect(6).GetChild(0).gameObject.SetActive(false);
        // Turning the effect off and then on runs its enable again, so it replays even if it was
        // already active.
        _controller.GetSlotEffect(6).GetChild(0).gameObject.SetActive(true);        //角色作動
        yield return CoroutineV2.WaitTime(1.0f).Start();
        // The lookup name joins aniName with index 0 and type "5", the pair passed to
        // AddChangeAniObj above.
        Destroy(ChangeAniObj.transform.Find(SymbolType1.aniName + "0_5").gameObject);   //刪除角色

        //change first roller ani
        AddChangeAniObjNoDelay(0, "2", 3);

        // Hides every symbol in columns 2–5 across all layers. The loop after the respin shows
        // them again.
        foreach (var pair in this.AllReelDicByLayer)
        {
            SetUseReelList(pair.Key);
            for (int i = 2; i <= RollerColumnNum; ++i)
            {
                var mcSymbolDic = GetReelType(i).SymbolDicInRoller;
                foreach (var mcSymbolInfo in mcSymbolDic)
                {
                    GameObject nowSymbol = mcSymbolInfo.Value;
                    nowSymbol.SetActive(false);
                }
            }
        }
        BackReelListToLayerOne();


        ((ReSpinState_16)ReSpinState).SetParentParam(_baseState.TypeGame, this, ReSpinRoller);
        // Respin data is fetched again with the current game type, and the respin roller is reset
        // with it before it is shown.
        yield return CoroutineV2.Single(ReSpinState.GetGameInData()).Start();
        ReSpinRoller.ReSetRollerData(ReSpinState.GameInData);

        Reel1Stop = true;   //滾輪1停止  

        //滿版的ReSpin出現
        yield return CoroutineV2.Single(UIManager.Instance.Show(ReSpinRoller)).Start();

        // The respin count comes from fixed entry 1130 of the Slot016 settings table.
        int reSpinNum = (int)(CSSettingsV3.Slot016.Fixed[1130].BValue);
        yield return CoroutineV2.Single(_controller.OnRespin((BaseMainState)_baseState, reSpinNum, true)).Start();

        _controller.GetSlotEffect(6).GetChild(0).gameObject.SetActive(false);
        _controller.GetSlotEffect(6).GetChild(0).gameObject.SetActive(true);

        SlotController.SlotSoundPool.Play(16405);               //隱藏角色聲音
        yield return CoroutineV2.WaitTime(1.0f).Start();    //繼續panel所Ani消失
        yield return CoroutineV2.Single(UIManager.Instance.Hide(ReSpinRoller)).Start();

        // Replays symbol animations for the result: first the runs of 3 in columns 2–5, then every
        // cell after index 0 whose value exceeds 12. Each of those cells gets animation "1" and is
        // excluded from showCurSymbolAni.
        CheckSaSymbolBaseAni();
        for (int i = 1; i < _baseState.GameRunData["slot"].Count; i++)
        {
            int id = (int)_baseState.GameRunData["slot"][i];
            if (id > 12)
            {
                SaNoShowAni.Add(i);
                AddChangeAniObjNoDelay(i, "1", id);
            }
        }

        foreach (var pair in this.AllReelDicByLayer)
        {
            SetUseReelList(pair.Key);
            for (int i = 2; i <= RollerColumnNum; ++i)
            {
                var mcSymbolDic = GetReelType(i).SymbolDicInRoller;
                foreach (var mcSymbolInfo in mcSymbolDic)
                {
                    GameObject nowSymbol = mcSymbolInfo.Value;
                    nowSymbol.SetActive(true);
                }
            }
        }
        BackReelListToLayerOne();

        // Set last, so the spin reports as stopped only after the symbols are visible again.
        EndReSpin = true;
    }

    /// <summary>
    /// Shows child 0 of effect 7 when slot[0] is 3, otherwise child 1, for 0.5 seconds. It then
    /// moves column 1 one symbol over ReelMoveT seconds, passing the same check.
    /// </summary>
    private IEnumerator CheckReelMove()
    {
        SlotController.SlotSoundPool.Play(16134);
        bool check = (int)_baseState.GameRunData["slot"][0] == 3;
        GameObject effectChild = (!check) ? _controller.GetSlotEffect(7).GetChild(1).gameObject : _controller.GetSlotEffect(7).GetChild(0).gameObject;
        effectChild.SetActive(true);

        //等待其他特效完成
        yield return CoroutineV2.WaitTime(0.5f).Start();
        effectChild.SetActive(false);

        //滾輪轉動一步
        yield return CoroutineV2.Single(ReelMoveOneSymbolDistance(1, check, ReelMoveT, 0.5f)).Start();
    }

    //要出現3的AniID，並先執行出Y字形動畫，然後判斷消失情況
    private void CheckSaSymbolBaseAni()
    {
        GameObjectExtension.ExRemoveAllChildren(AllSymbolAniObj);
        // YFindI holds the column 2 indices of rows 0–3, and adding j moves the scan to columns
        // 2–5. Each column is scanned top to bottom, and each run of consecutive 3s gets one
        // animation at its first cell: type 6-n for a run of n>1, and "1" for a single cell. Index
        // 0 is never scanned, so 0 marks "no run yet". Example: column 3 (j=1) holding 3,3,x,3
        // gives type "4" at index 2 and "1" at index 17.
        int[] YFindI = { 1, 6, 11, 16 };

        for (int j = 0; j <= 3; j++)
        {
            int meet = 0;            //1或2時出現
            int startYFindIResult = 0;
            for (int i = 0; i < YFindI.Length; i++)
            {
                int index = YFindI[i] + j;
                if ((int)_baseState.GameRunData["slot"][index] == 3)
                {
                    if (startYFindIResult == 0)
                    {
                        startYFindIResult = index;
                    }
                    meet++;
                    SaNoShowAni.Add(index);
                }
                // A run closes on a non-3 cell or at the last row, so a run that reaches row 3 is
                // still emitted.
                if ((int)_baseState.GameRunData["slot"][index] != 3 ||
                    i == YFindI.Length - 1)
                {
                    if (meet > 1)
                    {
                        string resultStr = (6 - meet).ToString();
                        AddChangeAniObjNoDelay(startYFindIResult, resultStr, 3);
                    }
                    else if (meet == 1)
                    {
                        AddChangeAniObjNoDelay(startYFindIResult, "1", 3);
                        SaNoShowAni.Add(startYFindIResult);
                    }
                    startYFindIResult = 0;
                    meet = 0;
                }
            }
        }
    }

    /// <summary>
    /// Replaces any earlier reward clone for idx: the old object named aniName+idx+"_1" is
    /// destroyed and the new clone takes that name, so repeated calls leave one clone. The symbol's
    /// Mg is switched on and the clone is placed at the symbol's iniPos. If cloning returns null,
    /// nothing is renamed.
    /// </summary>
    public void SetRewardSymbol(int idx)
    {
        //刪除轉輪停止時被建立的rewardSymbol
        Transform tran = AllSymbolAniObj.transform.Find(SymbolType1.aniName + idx + "_1");
        if (tran != null) Destroy(tran.gameObject);

        //--
        int id = (int)_baseState.GameRunData["slot"][idx];
        GameObject mcSymbol = GetMcSymbol(idx);
        SymbolType1 symbol = mcSymbol.GetComponent<SymbolType1>();
        symbol.Mg.SetActive(true);
        mcSymbol = CloneSymbolEffect(AllSymbolAniObj, id, symbol.iniPos, "1");
        if (mcSymbol != null)
        {
            mcSymbol.name = SymbolType1.aniName + idx + "_1";
        }
    }

    /// <summary>
    /// Plays nothing when there is no run data. With a bonus, column 1 cells (idx % 5 == 0, that is
    /// 0, 5, 10 and 15) are skipped, as are the indices in SaNoShowAni.
    /// </summary>
    public override IEnumerator showCurSymbolAni(int idx, string effectType = "1", int extraID = 0)
    {
        if (_baseState.GameRunData == null) yield break;
        int id = (int)_baseState.GameRunData["slot"][idx];

        if (_baseState.GameRunData["bonus"] != null)
        {
            //因為ReSpin一開始有加強特效 特別把前三個或原本sa小於3的滾輪剃除
            if (idx % 5 == 0 || SaNoShowAni.Contains(idx))
            {
                yield break;
            }
        }

        yield return base.showCurSymbolAni(idx, effectType, extraID);
    }

    /// <summary>
    /// The Unity object truth test skips the jackpot roller until CreatOtherUI has created it, or
    /// after it is destroyed. The base handler runs in either case.
    /// </summary>
    public override void SetJpData(int ID)
    {
        if (JpRoller)
        {
            JpRoller.SetJpData(ID);
        }
        base.SetJpData(ID);
    }
}
