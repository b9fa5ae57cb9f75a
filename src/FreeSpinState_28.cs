/*
 * Plays one free-spin round of slot 28. It fetches the spin result from the server, turns it into
 * per-reel golden and all-wild flags, and then runs the StepAction steps in order: reel stop,
 * result sound, golden-reel awards and the jackpot door bonus, way and scatter wins, and
 * retrigger. Run first resets the per-spin state, then calls GetGameRunData and HandleGameRunData.
 * After that it runs the main UI steps and the background state side by side and waits for both.
 * HandleGameRunData and ComputeMergeReel remove wild indices from the server's way lists, so later
 * steps that read "way" see the trimmed lists. Board cells are numbered row-major with five
 * columns: index = row * 5 + column.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Common.Net;
using Common.Resource;
using Common.Settings;
using Engine;
using Engine.Net;
using Engine.Resource;
using Random = Engine.RandomEx;
using UnityEngine;
using UnityEngine.UI;
using EngineU5.NetManagerV2;

public class FreeSpinState_28 : BaseFreeSpinState
{
    /// <summary>
    /// Way indices that lie on all-wild reels; ComputeMergeReel fills it and Run clears it at the
    /// start of each spin.
    /// </summary>
    public List<int> noShowIndex = new List<int>();
    /// <summary>
    /// One flag per reel, set to 1 when no cell of that column holds gs value 19.
    /// ShowChangAniBeforGet also sets the flag for reels listed in "gr", and
    /// CheckcontinuousGoldenReel reads it.
    /// </summary>
    public Json BGReelData;
    /// <summary>
    /// One flag per reel, set to 1 when every "slot" value in that column is 1. HandleGameRunData
    /// replaces it on each result.
    /// </summary>
    public Json AllWildData = Json.Parse("[0,0,0,0,0]");
    public int[] mergeReels;
    /// <summary>
    /// Maps the board index of a winning wild outside any all-wild reel to its multiplier. Run
    /// clears it so that Add never meets a key left from an earlier spin.
    /// </summary>
    private Dictionary<int, int> singleAwardWild = new Dictionary<int, int>();

    /// <summary>
    /// Horizontal distance between reels, equal to the 208 step of the background roller's ReelXY;
    /// it is used to place the three-reel award panel.
    /// </summary>
    public const int reelGap = 208;

    public FreeSpinState_28()
    {

    }

    public FresSpinBGRoller_28 BGRoller {
        get {
            return FSRoller28.FSBgRoller;
        }
    }

    public FreeSpinBGState_28 BGState {
        get {
            return FSRoller28.FSBgState;
        }
    }

    /// <summary>
    /// BGRoller and BGState are both reached through this cast, so _rollerType1 must be a
    /// FreeSpinRoller_28 or the cast throws InvalidCastException.
    /// </summary>
    FreeSpinRoller_28 FSRoller28
    {
        get{
            return (FreeSpinRoller_28)_rollerType1;
        }
    }

    /// <summary>
    /// 設定 freegame 所有參數
    /// </summary> 
    public override void SetData(SlotController controller, BaseSlotSetting setting, BaseGameUI gameBase)
    {
        base.SetData(controller, setting, gameBase);
        // The free-spin round limit comes from fixed setting 1025 of this slot.
        SpinLimitRound = (int)CSSettingsV3.SlotFixedBvalue(_setting.ID, 1025);
    }

    protected override void CheckUseFunc()
    {
        // Steps run in this order: ShowResult comes before ShowAllRewardWin, and the golden-reel
        // and jackpot step runs before the way wins are shown.
        StepAction = new IEnumerator[] { CheckCanRun(), StopGetGameRunDataAni(), ShowChangAniBeforGet(), ShowResult(), ShowAllRewardWin(), CheckBigWin(), ShowChangAniAfterGet(), CheckBonus(), CheckRetriggerFreeSpin() };

    }

    public override IEnumerator GetGameInData()
    {
        var gameInData = new Json();
        gameInData["reel"] = Json.Parse("[]");
        gameInData["slot"] = Json.Parse("[]");
        // Column i reads its strip from WheelClient entry 1000 + i (column 3 reads 1003), and a
        // stop position is drawn with bounds 0 and Count - 1.
        for (int i = 1; i <= _rollerType1.RollerColumnNum; i++)
        {
            var symbols = CSSettingsV3.Slot028.WheelClient[1000 + i]["symbol_list"] as Json;
            gameInData["reel"].AddItem(symbols);
            gameInData["slot"].AddItem(Random.GetInt(0, symbols.Count - 1));
        }
        GameInData = gameInData;
        yield break;
    }

    public override IEnumerator GetGameRunData()
    {
        var request = new Slot28_FgSpinRequest();
        // On an invalid response GameRunData is not assigned and the network error is reported
        // instead.
        yield return NetManager.SendAsync(request);
        var response = request.Result;
        if (response.IsValid)
            GameRunData = response.Data;
        else
            CSMessage.NetError(request.Method, response.Status);
    }

    protected override void HandleGameRunData()
    {
        // Get All Wild Symbol Data
        Json tmpReel = new Json();
        int AxisXLength = _rollerType1.RollerColumnNum;
        int AxixYLength = _rollerType1.RollerRowNum;
        // Each column x is checked row by row at index y * columns + x. With 5 columns and 4 rows,
        // column 2 checks indices 2, 7, 12 and 17, and a single gs value of 19 clears the flag.
        for (int x = 0; x < AxisXLength; x++)
        {
            int isAllWild = 1;
            for (int y = 0; y < AxixYLength; y++)
            {
                int i = y * AxisXLength + x;
                if (GameRunData["gs"][i] == 19)
                {
                    isAllWild = 0;
                    break;
                }
            }
            tmpReel.AddItem(isAllWild);
        }
        BGReelData = tmpReel;
        DebugEx.Log("BG Reel Data : " + BGReelData);

        Json tmpAllWildData = new Json();
        // The same column walk runs over "slot": a reel counts as all-wild only if all its cells
        // are 1, and any other value gives 0.
        for (int x = 0; x < AxisXLength; x++)
        {
            int isAllWild = 1;
            for (int y = 0; y < AxixYLength; y++)
            {
                int i = y * AxisXLength + x;
                if (GameRunData["slot"][i] != 1)
                {
                    isAllWild = 0;
                    break;
                }
            }
            tmpAllWildData.AddItem(isAllWild);
        }
        AllWildData = tmpAllWildData;
        DebugEx.Log("FS all wild data : " + AllWildData);

        //每一轮都会推最新的所有轮数据
        BGRoller.SetAllReelContent(BGReelData, AllWildData);

        // 找到獲獎圖標的 index 
        List<int> WinSymbolIndex = new List<int>();
        // Each way entry holds its winning indices at [0] and its amount at [1]. "wild" is keyed
        // by multiplier text, and each key's values are board indices.
        if (GameRunData["way"] != null && GameRunData["wild"] != null)  // 那些圖標有中獎
        {
            foreach (var item in GameRunData["way"])
            {
                foreach (var idx in item.Value[0])
                {
                    if (!WinSymbolIndex.Contains(idx.Value))
                    {
                        DebugEx.Log("Index " + idx.Value + " 有中獎");
                        WinSymbolIndex.Add(idx.Value);
                    }
                }
            }

            // A wild index is kept only if it is part of some win, and only the first multiplier
            // key that lists it is recorded.
            Dictionary<int, int> tmpWild = new Dictionary<int, int>();
            foreach (var wilds in GameRunData["wild"])
            {
                foreach (var wildIdx in wilds.Value)
                {
                    if (WinSymbolIndex.Contains(wildIdx.Value))
                    {
                        if (!tmpWild.ContainsKey(wildIdx.Value))
                        {
                            DebugEx.Log("wild Index " + wildIdx.Value + " 有中獎, 倍率是 " + wilds.Key + " 倍");
                            tmpWild.Add(wildIdx.Value, int.Parse(wilds.Key));
                        }
                    }
                }
            }

            foreach (var _wild_idx_maxRatio in tmpWild)
            {
                // The column is index % 5. Wilds on all-wild reels are left for ComputeMergeReel;
                // the rest get their own animation in ShowWildAni.
                if ((int)AllWildData[_wild_idx_maxRatio.Key % 5] == 0)
                {
                    DebugEx.Log("單獨中獎的wild邊號 : " + _wild_idx_maxRatio.Key + " 倍率是 " + _wild_idx_maxRatio.Value);
                    singleAwardWild.Add(_wild_idx_maxRatio.Key, _wild_idx_maxRatio.Value);
                    for (int i = 0; i < GameRunData["way"].Count; i++)
                    {
                        // Keys are collected first and removed afterwards so that way[i][0] is not
                        // changed while it is being enumerated. After this, the wild index no
                        // longer appears in any way.
                        List<string> tempKeys = new List<string>();
                        foreach (var item in GameRunData["way"][i][0])
                        {
                            if (item.Value.IntValue == _wild_idx_maxRatio.Key)
                            {
                                tempKeys.Add(item.Key);
                            }
                        }
                        foreach (var key in tempKeys)
                        {
                            GameRunData["way"][i][0].Remove(key);
                        }
                    }
                }
            }
        }
    }

    public override IEnumerator Run()
    {
        // Per-spin state is reset before the request because HandleGameRunData adds to
        // singleAwardWild with Add.
        FSRoller28.RecoverReelData();
        noShowIndex.Clear();
        singleAwardWild.Clear();

        yield return CoroutineV2.Single(GetGameRunData()).Start();

        // With no result, HandleGameRunData is skipped and CheckCanRun then stops the run.
        if (GameRunData != null)
        {
            HandleGameRunData();
        }


        // Both coroutines start before either is awaited, so the main steps and the background
        // state run side by side. The second yield then waits for the background one if it is
        // still running.
        var mainStateCoroutine = CoroutineV2.Single(RunUI()).Start();
        var bgStateCoroutine = CoroutineV2.Single(BGState.Run()).Start();

        yield return mainStateCoroutine;
        yield return bgStateCoroutine;

    }

    protected override IEnumerator CheckCanRun()
    {
        OneSpinWinMoney = 0;
        if (GameRunData == null)
        {
             //沒錢走錢會有問題
            ResourceList = null;
            yield return RunState.StopRun;
            yield break;
        }
        // A missing "get" becomes an empty array, so the resource lookup always receives a list.
        if(GameRunData["get"] == null)
        {
            GameRunData["get"] = Json.Parse("[]");
        }
        ResourceList = ResourceManager.GetResoureItemsFromServer(GameRunData["get"]);

        // Effects for all-wild reels start without waiting, so they play during the spin. Reel
        // numbers passed in are 1-based.
        for (int i = 0; i < 5; i++)
        {
            if((int)AllWildData[i] == 1)
            {
                CoroutineV2.Single(FSRoller28.ShowReelEffect(i + 1)).Start();
            }
        }

        yield return CoroutineV2.Single(_controller.OnSpin(this)).Start();

        // Only after OnSpin completes is the background state told that the reels stopped, and it
        // then receives ready-hand positions found from the "slot" result.
        BGState.isReelStop = true;
        ReadyHandData = CommonData.FindSymbolOnRoller(RollerBase.RollerData, GameRunData["slot"], _rollerType1.ReadyHandSymbolType);
        ReadyHandData = FindReadyHandReel(ReadyHandData);
        BGState.SetReadyHandData(ReadyHandData);
    }


    protected override IEnumerator ShowAllRewardWin()
    {
        base.ShowAllRewardWin();
        var line = GameRunData["line"];
        double allWinMoney = 0;
        var way = GameRunData["way"];
        allWinMoney = 0;
        // 連線
        if (way != null)
        {
            RollerBase.RollerMask.SetActive(true);

            // Amounts are summed before ShowWildAni trims the way index lists, so the trimming
            // does not change the total.
            foreach (var item in way)
            {
                allWinMoney += (double)item.Value[1];
            }

            // ShowWildAni must run before AllWayWin: ComputeMergeReel removes all-wild reel
            // indices from way, so AllWayWin does not highlight those cells one by one.
            yield return CoroutineV2.Single(ShowWildAni()).Start();

            JoinWinMoney(allWinMoney);
            SlotController.SlotSoundPool.Play(SlotCommonData.GetSoundStartId(_setting.ID, SlotDefaultSound.AllLineWin));
            yield return CoroutineV2.Single(RollerBase.AllWayWin(way, allWinMoney)).Start();

        }
        // scatter
        var scatter = GameRunData["scatter"];
        allWinMoney = 0;
        // Scatter wins are totalled separately from way wins and joined to the win on their own.
        if (scatter != null)
        {
            RollerBase.RollerMask.SetActive(true);

            foreach (var item in scatter)
            {
                allWinMoney += (double)item.Value[1];
            }
            JoinWinMoney(allWinMoney);
            SlotController.SlotSoundPool.Play(SlotCommonData.GetSoundStartId(_setting.ID, SlotDefaultSound.AllLineWin));
            yield return CoroutineV2.Single(RollerBase.AllScatterWin(scatter, allWinMoney)).Start();
        }
    }

    /// <summary>
    /// 檢查是否再來一次Free Game
    /// </summary>
    protected override IEnumerator CheckRetriggerFreeSpin()
    {
        if (!CheckGetFreeSpinData())
            yield break;
        Json freeData = GameRunData["free"];

        // free[0] lists the symbol indices to animate, and free[1] is the spin count passed to the
        // controller after a 2 second pause.
        foreach (var index in freeData[0])
        {
            CoroutineV2.Single(_rollerType1.showCurSymbolAni((int)index.Value, "1", 0)).Start();
        }

        yield return CoroutineV2.WaitTime(2f);
        yield return CoroutineV2.Single(_controller.OnRetriggerFreeGame((int)freeData[1])).Start();

    }


    protected override bool CheckGetFreeSpinData()
    {
        var freeData = GameRunData["free"];

        if (freeData == null)
        {
            return false;
        }

        int freeGameNum = (int)freeData[1];
        // A zero or negative free[1] means no retrigger, even when "free" is present.
        if (freeGameNum <= 0)
            return false;
        return true;
    }

    /// <summary>
    /// 顯示金輪動畫和收集
    /// </summary>
    protected override IEnumerator ShowChangAniBeforGet()
    {
        if (GameRunData["gr"] != null)
        {
            Json respinReelData = GameRunData["gr"];
            DebugEx.Log("FS GR Data is : " + respinReelData);
            // Each "gr" value is a 1-based reel number, so reel 2 sets BGReelData[1]. Reels are
            // handled one after another, and each gold wheel respins 0.45 s after its effect
            // starts.
            foreach(var reelIndex in respinReelData)
            {
                DebugEx.Log(reelIndex.Value);
                BGReelData[reelIndex.Value.IntValue - 1] = 1;
                CoroutineV2.Single(FSRoller28.ShowReelEffect((int)reelIndex.Value)).Start();
                yield return CoroutineV2.WaitTime(0.45f);
                BGRoller.ReSpinGoldWheel((int)reelIndex.Value);
            }
        }

        yield return CoroutineV2.WaitTime(0.6f);

        int goldReelStartIdx;
        // The run is counted after the gr loop so that reels just turned golden are included.
        int reels = CheckcontinuousGoldenReel(out goldReelStartIdx);  // 金輪數量
        DebugEx.Log("連續金輪數量 : " + reels + " 開始輪軸 " + goldReelStartIdx);

        if ((bool)GameRunData["a3"])
        {
            SetGoldenReelAward(FSRoller28.Rows_3.transform, reels, (double)GameRunData["a3"]);
            SlotController.SlotSoundPool.Play(28132);
            // goldReelStartIdx is 0 to 2, so the panel moves to x = -208, 0 or 208; for example,
            // start 1 gives 0.
            FSRoller28.Rows_3.transform.localPosition = new Vector3((goldReelStartIdx - 1) * reelGap,0);
            FSRoller28.Rows_3.transform.gameObject.SetActive(true);
            yield return CoroutineV2.WaitTime(1f);
            JoinWinMoney((double)GameRunData["a3"]);
            SlotController.SlotSoundPool.Play(SlotCommonData.GetSoundStartId(_setting.ID, SlotDefaultSound.AllLineWin));
            CoroutineV2.Single(FSRoller28.ShowSpecialWin((double)GameRunData["a3"])).Start();
            SlotController.SlotSoundPool.Play(28133);
            yield return CoroutineV2.WaitTime(2.283f);  // rows4 動畫時間太長了
        }

        // Four golden reels with a jackpot show the Rows_4 object chosen by the start index, not a
        // panel filled by SetGoldenReelAward.
        if (reels == 4 && (bool)GameRunData["jp"])
        {
            SlotController.SlotSoundPool.Play(28132);
            FSRoller28.Rows_4[goldReelStartIdx].SetActive(true);
            yield return CoroutineV2.WaitTime(1f);
            SlotController.SlotSoundPool.Play(28133);
            var soundID = SlotCommonData.GetSoundStartId(_setting.ID, SlotDefaultSound.OnBonus);
            SlotController.SlotSoundPool.Play(soundID);

            yield return CoroutineV2.WaitTime(2f);  // rows4 動畫時間太長了
            SlotController.SlotSoundPool.Stop(soundID);
        }

        // The five-reel award uses Rows_5 and its start animation, then adds a bonus sound that is
        // stopped after 1.5 s.
        if ((bool)GameRunData["a5"])
        {
            SetGoldenReelAward(FSRoller28.Rows_5.transform, reels, (double)GameRunData["a5"]);
            FSRoller28.Rows_5.SetActive(true);
            FSRoller28.Rows_5.GetComponent<Animator>().Play("Slot28_RowJP_X5_Start");
            SlotController.SlotSoundPool.Play(28132);
            yield return CoroutineV2.WaitTime(1f);
            SlotController.SlotSoundPool.Play(28133);
            JoinWinMoney((double)GameRunData["a5"]);
            SlotController.SlotSoundPool.Play(SlotCommonData.GetSoundStartId(_setting.ID, SlotDefaultSound.AllLineWin));
            CoroutineV2.Single(FSRoller28.ShowSpecialWin((double)GameRunData["a5"])).Start();

            yield return CoroutineV2.WaitTime(2.283f);  // rows4 動畫時間太長了

            yield return CoroutineV2.WaitTime(0.66f);
            SlotController.SlotSoundPool.Play(28133);

            var soundID = SlotCommonData.GetSoundStartId(_setting.ID, SlotDefaultSound.OnBonus);
            SlotController.SlotSoundPool.Play(soundID);

            yield return CoroutineV2.WaitTime(1.5f);  // rows4 動畫時間太長了
            SlotController.SlotSoundPool.Stop(soundID);
        }


        // The door transition opens the door, then shows the closing overlay and the bonus
        // background at 0.267 s steps, before the controller runs the bonus game with bonusData.
        if (GameRunData["jp"] != null)
        {
            Json bonusData = GameRunData["jp"];
            RollerBase.RollerMask.SetActive(true);
            yield return CoroutineV2.WaitTime(1f);
            SlotController.SlotSoundPool.Play(28407);
            FSRoller28.DoorContent.GetComponentInChildren<Animator>().Play("Door_Open");
            yield return CoroutineV2.WaitTime(0.267f);
            FSRoller28.DoorAni.SetActive(true);
            FSRoller28.DoorAni.GetComponentInChildren<Animator>().Play("Door_Close");
            yield return CoroutineV2.WaitTime(0.267f);
            FSRoller28.bonusBG.SetActive(true);

            yield return CoroutineV2.Single(_controller.OnBonusGame(new object[] { bonusData }, SlotDefaultSound.BonusBg)).Start();

            // After the bonus game the slot background texture is restored. The code then waits
            // until the door animation passes 0.99 of its normalized time before swapping back to
            // the door content.
            _controller.SlotBg.texture = _setting.BGTexture;
            FSRoller28.bonusBG.SetActive(false);
            yield return new WaitUntil(() => { return FSRoller28.DoorAni.GetComponentInChildren<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.99f; });
            FSRoller28.DoorAni.SetActive(false);
            FSRoller28.DoorContent.SetActive(true);
            FSRoller28.DoorContent.GetComponentInChildren<Animator>().Play("Door_Close2");

            DebugEx.Log("Bonus Game win money is " + bonusData[2]);
            // 得分由 SlotBonusGame_28 加到 BonusGameTotalWin, OnBonusGame 加回免費遊戲

        }
        // Every golden-reel award panel is hidden before the step ends, including any shown above.
        foreach (Transform trans in FSRoller28.GoldenReelAwardContent.transform)
        {
            trans.gameObject.SetActive(false);
        }
        yield return CheckGetMoneyReturnRunState();
    }

    protected override IEnumerator ShowResult()
    {
        // The free-spin sound plays for 2 s only when the slot has free spins and free[1] is
        // positive; otherwise the no-win wait runs. Symbol animations are cleared in both cases.
        if (_setting.IsHaveFreeSpin && CheckGetFreeSpinData())
        {
            var soundId = SlotCommonData.GetSoundStartId(_setting.ID, SlotDefaultSound.OnFreeSpin);
            SlotController.SlotSoundPool.Play(soundId);
            yield return CoroutineV2.WaitTime(2f).Start();
            SlotController.SlotSoundPool.Stop(soundId);
        }
        else
        {
            yield return CoroutineV2.Single(RollerBase.NoRewardResultWait()).Start();
        }
        RollerBase.RemoveAllSymBolAni();
    }

    public IEnumerator ShowWildAni()
    {
        // Keys are 1-based reel numbers and values are multipliers; the call also trims way as a
        // side effect.
        Dictionary<int, int> mergeReelRatio = ComputeMergeReel();
        for (int i = 1; i <= 5; i++)  // 輪軸數
        {
            // For a merged reel, its all-wild symbols are hidden and the FreeColumn overlay for
            // that reel shows the multiplier, with a 1 s pause each.
            if (mergeReelRatio.ContainsKey(i))
            {
                SlotController.SlotSoundPool.Play(28134); //　SW0134
                FSRoller28.SetAllWildSymbolShow(i, false);
                FSRoller28.allWildEffectContent.transform.Find("FreeColumn" + i).GetComponent<SymbolController_28>().SetWild(mergeReelRatio[i]);
                FSRoller28.allWildEffectContent.transform.Find("FreeColumn" + i).gameObject.SetActive(true);
                yield return CoroutineV2.WaitTime(1f);
            }
            if (singleAwardWild.Count >= 0)
            {
                for (int j = 0; j < 4; j++)  // 行數
                {
                    // Row j on reel i is index (i - 1) + j * 5, so reel 2 row 3 is 16. The
                    // animation argument is 12 + multiplier, so multiplier 3 gives 15.
                    int symbolIndex = i - 1 + (j) * 5;
                    DebugEx.Log(symbolIndex);
                    if (singleAwardWild.ContainsKey(symbolIndex))
                    {
                        SlotController.SlotSoundPool.Play(28134); //　SW0134
                        DebugEx.Log("顯示單獨中獎的圖標動畫index " + symbolIndex + "倍率" + singleAwardWild[symbolIndex]);
                        CoroutineV2.Single(_rollerType1.showCurSymbolAni(symbolIndex, "1", 12 + singleAwardWild[symbolIndex])).Start();
                        yield return CoroutineV2.WaitTime(1f);
                    }
                }
            }
        }
        yield break;
    }

    /// <summary>
    /// Finds each way's winning indices on all-wild reels, adds them to noShowIndex and removes
    /// them from the way. It maps each such reel (index % 5 + 1) to the multiplier of the first
    /// such index found in the wild data, and returns an empty map when way is null.
    /// </summary>
    public Dictionary<int, int> ComputeMergeReel()
    {
        Json way = GameRunData["way"];
        Dictionary<int, int> tmp0 = new Dictionary<int, int>();
        if (way == null)
        {
            return tmp0;
        }

        List<string> tempKeys;
        for (int i = 0; i < way.Count; i++)
        {
            tempKeys = new List<string>();
            DebugEx.Log(way[i][0] + "is way win index");
            foreach (var item in way[i][0])
            {
                if (CheckInAllWildReel(item.Value.IntValue))
                {
                    tempKeys.Add(item.Key);
                    if(!noShowIndex.Contains(item.Value))
                    {
                        noShowIndex.Add(item.Value);
                    }
                    if (!tmp0.ContainsKey(item.Value.IntValue % 5 + 1))
                    {
                        Json wilds = GameRunData["wild"];
                        DebugEx.Log("Wild data is " + wilds);
                        foreach (var itemWilds in wilds)
                        {
                            foreach (var wildIndex in itemWilds.Value)
                            {
                                if (wildIndex.Value.IntValue == item.Value.IntValue)
                                {
                                    tmp0.Add(item.Value % 5 + 1, int.Parse(itemWilds.Key));
                                }
                            }
                        }
                    }
                }
            }
            foreach (var key in tempKeys)
            {
                way[i][0].Remove(key);
            }
        }

        if (tmp0.Count != 0)
            tmp0 = tmp0.OrderBy(x => x.Key).ToDictionary(x => x.Key, x => x.Value);

        foreach (var item in tmp0)
        {
            DebugEx.Log("Reel is " + item.Key + " value is " + item.Value);
        }

        return tmp0;
    }

    /// <summary>
    /// The column is symbolIndex % 5, so index 7 returns true only if AllWildData[2] is 1.
    /// </summary>
    private bool CheckInAllWildReel(int symbolIndex)
    {
        DebugEx.Log("檢查" + symbolIndex + "是否在AllWildData裡面");
        for (int i = 0; i < 5; i++)
        {
            if (AllWildData[i].IntValue == 1)
            {
                if (symbolIndex % 5 == i)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// For each scan start j from 0 to 2, skips non-golden reels and counts the first unbroken
    /// golden run. The longest count wins, ties go to the later j, and startReel is that j. For
    /// [0,1,1,1,0], j 0 and 1 both count 3 and j 2 counts 2, so the result is 3 with startReel 1.
    /// </summary>
    public int CheckcontinuousGoldenReel(out int startReel)
    {
        int mostTimes = 0;
        bool isStart = false;
        startReel = 0;
        for (int j = 0; j < 3; j++)
        {
            isStart = false;
            int temptimes = 0;
            for (int x = j; x < 5; x++)
            {
                if (!isStart)
                {
                    if ((int)BGReelData[x] == 1)
                    {
                        isStart = true;
                        temptimes += 1;
                    }
                }

                else
                {
                    if ((int)BGReelData[x] == 1)
                    {
                        temptimes += 1;
                    }
                    else
                    {
                        break;
                    }
                }
            }
            if (temptimes >= mostTimes)
            {
                mostTimes = temptimes;
                startReel = j;
            }
        }
        return mostTimes;
    }

    public void SetGoldenReelAward(Transform trans, int reels, double money)
    {
        
        Transform GoldenRow = trans.Find("GoldenRow");
        // Shows the award as a multiple of the total bet: 500 at a bet of 50 displays "*10".
        double dollarSign = money / SlotController.CommonData.GetTotalBet(_setting.ID);
        float win = 0;

        // The Text2 value comes from fixed setting 1048 for three reels and 1149 for five. Any
        // other count logs a warning and leaves the value at 0.
        if(reels==3)
        {
            win = CSSettingsV3.SlotFixedBvalue(_setting.ID, 1048);
        }
        else if(reels == 5)
        {
            win = CSSettingsV3.SlotFixedBvalue(_setting.ID, 1149);
        }
        else
        {
            DebugEx.LogWarning("X輪獎有問題");
        }
        GoldenRow.Find("Text").GetComponent<Text>().text =string.Format(CSSettingsV3.String.Get(22266),reels);
        GoldenRow.Find("Text2").GetComponent<Text>().text = string.Format(CSSettingsV3.String.Get(22267), win);
        GoldenRow.Find("Text3").GetComponent<Text>().text ="*" +dollarSign;

    }
}
