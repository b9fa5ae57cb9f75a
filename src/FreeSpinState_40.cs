/*
 * Runs one free-spin round for this slot. Run restores the reels, clears per-spin state and
 * fetches the spin result from the server. HandleGameRunData then builds per-column background and
 * all-wild flags and prunes the server's way wins. Run then starts the main step sequence and the
 * background state's run together and waits for both. CheckUseFunc fixes the stage order: start
 * check, spin, golden-reel, jackpot and bonus sequences before payout, result pause, way and
 * scatter payouts, big-win check, and bonus and retrigger checks. BGReelData, AllWildData and
 * singleAwardWild are written in HandleGameRunData and read by the later stages, so that call must
 * come first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Common;
using Common.Net;
using Common.Net.Internal;
using Common.Settings;
using UnityEngine;

public class FreeSpinState_40 : BaseFreeSpinState
{
    /// <summary>
    /// Each of these three accessors casts _rollerType1 to FreeSpinRoller_40 on every read, so the
    /// roller must be of that type.
    /// </summary>
    public FreeSpinBGRoller_40 BGRoller
    {
        get { return ((FreeSpinRoller_40)_rollerType1).FSBgRoller; }
    }

    public FreeSpinBGState_40 BGState
    {
        get { return ((FreeSpinRoller_40)_rollerType1).FSBgState; }
    }

    private FreeSpinRoller_40 FSRoller40
    {
        get { return (FreeSpinRoller_40)_rollerType1; }
    }

    /// <summary>
    /// Holds one entry per column, set in HandleGameRunData. ShowChangAniBeforGet also sets an
    /// entry to 1 for each respun reel before counting consecutive flagged columns.
    /// </summary>
    public Json BGReelData;
    /// <summary>
    /// Starts as five zeros, one per column, so the fixed five-column loops can index it before a
    /// result has been handled.
    /// </summary>
    public Json AllWildData = Json.Parse("[0,0,0,0,0]");
    public int[] mergeReels;
    /// <summary>
    /// Gives the local x distance between adjacent reels. It positions the Rows_3 overlay at
    /// (startReel - 1) * 208, so startReel 2 gives x = 208 and startReel 0 gives x = -208.
    /// </summary>
    public const int reelGap = 208;
    /// <summary>
    /// Collects cell indexes that ComputeMergeReel found on all-wild columns. Run clears it at the
    /// start of every spin.
    /// </summary>
    public List<int> noShowIndex = new List<int>();
    /// <summary>
    /// Maps a cell index to its wild multiplier for winning wilds whose column is not fully wild.
    /// HandleGameRunData fills it, ShowWildAni animates from it, and Run clears it each spin so Add
    /// never meets an old key.
    /// </summary>
    private Dictionary<int, int> singleAwardWild = new Dictionary<int, int>();

    public override void SetData(SlotController controller, BaseSlotSetting setting, BaseGameUI gameBase)
    {
        base.SetData(controller, setting, gameBase);
        // The fixed setting value for this slot ID is truncated to an int and becomes the round
        // limit.
        SpinLimitRound = (int)CSSettingsV3.SlotFixedBvalue(_setting.ID, 1010);
    }

    protected override void CheckUseFunc()
    {
        // Calling each step method here only creates its enumerator; nothing runs until the
        // sequence is iterated.
        StepAction = new[]
        {
            CheckCanRun(),
            StopGetGameRunDataAni(),
            ShowChangAniBeforGet(),
            ShowResult(),
            ShowAllRewardWin(),
            CheckBigWin(),
            ShowChangAniAfterGet(),
            CheckBonus(),
            CheckRetriggerFreeSpin(),
        };
    }

    /// <summary>
    /// Builds an opening layout locally with no server call. For each column i, counting from 1, it
    /// takes the client wheel strip keyed 1000 + i and a random stop on it, so five columns use
    /// keys 1001 to 1005.
    /// </summary>
    public override IEnumerator GetGameInData()
    {
        Json json = new Json();
        json["reel"] = Json.Parse("[]");
        json["slot"] = Json.Parse("[]");
        for (int i = 1; i <= _rollerType1.RollerColumnNum; i++)
        {
            Json wheel = (Json)CSSettingsV3.Slot040.WheelClient[1000 + i]["symbol_list"];
            json["reel"].AddItem(wheel);
            json["slot"].AddItem(RandomEx.GetInt(0, wheel.Count - 1));
        }
        GameInData = json;
        yield break;
    }

    /// <summary>
    /// Waits for the free-spin request to finish. On an invalid response GameRunData is not
    /// assigned here, and a network error is reported instead.
    /// </summary>
    public override IEnumerator GetGameRunData()
    {
        Slot40_FgSpinRequest request = new Slot40_FgSpinRequest();
        yield return EngineU5.NetManagerV2.NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(request);
        CasinoResponse result = request.Result;
        if (result.IsValid)
        {
            GameRunData = result.Data;
        }
        else
        {
            CSMessage.NetError(request.Method, result.Status, string.Empty);
        }
    }

    /// <summary>
    /// The server arrays are row-major with cell index Row * ReelNums + column. With five columns,
    /// the cell at row 2, column 3 is index 13.
    /// </summary>
    protected override void HandleGameRunData()
    {
        Json tempReelData = new Json();
        int ReelNums = _rollerType1.RollerColumnNum;
        int RowNums = _rollerType1.RollerRowNum;

        for (int Index = 0; Index < ReelNums; Index++)
        {
            // A column starts flagged 1 and drops to 0 at the first row whose "gs" value is 19.
            int reelData = 1;
            for (int Row = 0; Row < RowNums; Row++)
            {
                if (GameRunData["gs"][Row * ReelNums + Index].IntValue == 19) //有背景特別符號就顯示背景結果
                {
                    reelData = 0;
                    break;
                }
            }
            tempReelData.AddItem(reelData);
        }

        BGReelData = tempReelData;
        DebugEx.Log("BG Reel Data : " + BGReelData);

        tempReelData = new Json();
        //計算Wild結果
        for (int Index = 0; Index < ReelNums; Index++)
        {
            // A column stays 1 only when every row's "slot" value is 1. Values 1,1,1,0 down column
            // 2 give 0 for that column.
            int reelData = 1;
            for (int Row = 0; Row < RowNums; Row++)
            {
                if (GameRunData["slot"][Row * ReelNums + Index].IntValue != 1)
                {
                    reelData = 0;
                    break;
                }
            }
            tempReelData.AddItem(reelData);
        }

        AllWildData = tempReelData;
        DebugEx.Log("FS all wild data : " + AllWildData);
        // Both per-column arrays must be ready here because the background roller gets them
        // together.
        BGRoller.SetAllReelContent(BGReelData, AllWildData); //Set Roller 狀態到背景輪上

        // Collects each distinct cell index that appears in the index list (element 0) of any way
        // win.
        List<int>
            noWindSignSymbol = new List<int>();

        //取得有中獎以及有wild的index，放到列表裡面
        if (GameRunData["way"] != null && GameRunData["wild"] != null)
        {
            //取得中獎的index
            foreach (KeyValuePair<string, Json> lineIndex in GameRunData["way"])
            {
                foreach (KeyValuePair<string, Json> singleIndex in lineIndex.Value[0])
                {
                    if (noWindSignSymbol.Contains(singleIndex.Value) == false)
                    {
                        DebugEx.Log("Index " + singleIndex.Value + " 有中獎");
                        noWindSignSymbol.Add(singleIndex.Value);
                    }
                }
            }

            // Maps a winning cell to the multiplier given by the key of the "wild" group that
            // lists it. If a cell appears in more than one group, only the first group counts.
            Dictionary<int, int> wildIndexWins = new Dictionary<int, int>();

            //取得裡面有中獎的wild index
            foreach (KeyValuePair<string, Json> eachWinLine in GameRunData["wild"])
            {
                foreach (KeyValuePair<string, Json> singleEachWin in eachWinLine.Value)
                {
                    if (noWindSignSymbol.Contains(singleEachWin.Value) &&
                        wildIndexWins.ContainsKey(singleEachWin.Value) == false)
                    {
                        DebugEx.Log("wild Index " + singleEachWin.Value + " 有中獎, 倍率是 " + eachWinLine.Key + " 倍");
                        wildIndexWins.Add(singleEachWin.Value, int.Parse(eachWinLine.Key));
                    }
                }
            }

            //單輪論獎過濾
            foreach (KeyValuePair<int, int> kvp in wildIndexWins)
            {
                // Key % 5 gives the cell's column, so cell 7 is column 2. A winning wild on a
                // column that is not all-wild is recorded for its own animation and removed from
                // every way's index list.
                if ((int)AllWildData[kvp.Key % 5] == 0)
                {
                    DebugEx.Log("單獨中獎的wild邊號 : " + kvp.Key + " 倍率是 " + kvp.Value);
                    singleAwardWild.Add(kvp.Key, kvp.Value);
                    for (int j = 0; j < GameRunData["way"].Count; j++)
                    {
                        // Keys are gathered first and removed after the loop, so the object being
                        // enumerated is not changed during the iteration.
                        List<string> removeWild = new List<string>();
                        foreach (KeyValuePair<string, Json> eachWinLine in GameRunData["way"][j][0])
                        {
                            if (eachWinLine.Value.IntValue == kvp.Key)
                            {
                                removeWild.Add(eachWinLine.Key);
                            }
                        }

                        foreach (string str in removeWild)
                        {
                            GameRunData["way"][j][0].Remove(str);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Ordering matters: reels are restored and per-spin collections cleared before the new result
    /// is fetched and handled. HandleGameRunData is skipped when no data arrived.
    /// </summary>
    public override IEnumerator Run()
    {
        ((FreeSpinRoller_40)_rollerType1).RecoverReelData();
        noShowIndex.Clear();
        singleAwardWild.Clear();
        yield return GetGameRunData().Single().Start(); //取得Server回復的資訊
        if (GameRunData != null)
        {
            HandleGameRunData();
        }

        // Both coroutines are started before either is awaited, so the main steps and the
        // background state run in parallel.
        Coroutine mainStateCoroutine = RunUI().Single().Start();
        Coroutine bgStateCoroutine = BGState.Run().Single().Start();

        yield return mainStateCoroutine;
        yield return bgStateCoroutine;
    }

    protected override IEnumerator CheckCanRun()
    {
        // Resets this spin's win total. Missing data clears ResourceList and returns StopRun to
        // end the sequence.
        OneSpinWinMoney = 0;
        if (GameRunData == null)
        {
            ResourceList = null;
            yield return RunState.StopRun;
            yield break;
        }

        if (GameRunData["get"] == null)
        {
            // A missing "get" becomes an empty array so the resource lookup below always receives
            // a list.
            GameRunData["get"] = Json.Parse("[]");
        }

        ResourceList = Engine.Resource.ResourceManager.GetResoureItemsFromServer(GameRunData["get"]);
        // ShowReelEffect takes a 1-based reel number, so the effect for column 0 is requested as
        // reel 1.
        for (int i = 0; i < 5; i++)
        {
            if ((int)AllWildData[i] == 1)
            {
                FSRoller40.ShowReelEffect(i + 1);
            }
        }

        yield return _controller.OnSpin(this).Single().Start();
        // After the controller's spin finishes, the background state is told the reels stopped and
        // gets the ready-hand reels found on the result.
        BGState.isReelStop = true;
        ReadyHandData = CommonData.FindSymbolOnRoller(RollerBase.RollerData, GameRunData["slot"],
            _rollerType1.ReadyHandSymbolType);
        ReadyHandData = FindReadyHandReel(ReadyHandData);
        BGState.SetReadyHandData(ReadyHandData);
    }

    protected override IEnumerator ShowAllRewardWin() //顯示Way、Scatter中獎特理
    {
        // Element 1 of each way entry is its win amount. The sum is added only after ShowWildAni,
        // so the wild animations play before the counter rises.
        Json data = GameRunData["way"];
        double money = 0;
        if (data != null)
        {
            RollerBase.RollerMask.SetActive(true);
            foreach (var property in data)
            {
                money += property.Value[1];
            }

            yield return ShowWildAni().Single().Start(); //顯示小輪上的動畫

            JoinWinMoney(money); //數值跳起來
            SlotController.SlotSoundPool.Play(SlotCommonData.GetSoundStartId(_setting.ID, SlotDefaultSound.AllLineWin));
            yield return RollerBase.AllWayWin(data, money).Single().Start(); //顯示中獎特理
        }

        // Scatter wins are summed and shown the same way as way wins, but with no wild animation
        // first.
        data = GameRunData["scatter"];
        money = 0;
        if (data != null)
        {
            RollerBase.RollerMask.SetActive(true);
            foreach (var property in data)
            {
                money += property.Value[1];
            }

            JoinWinMoney(money);
            SlotController.SlotSoundPool.Play(SlotCommonData.GetSoundStartId(_setting.ID, SlotDefaultSound.AllLineWin));
            yield return RollerBase.AllScatterWin(data, money).Single().Start();
        }
    }

    protected override IEnumerator CheckRetriggerFreeSpin()
    {
        // Returns early unless the result awards at least one free game.
        if (CheckGetFreeSpinData() == false)
        {
            yield break;
        }

        Json freeData = GameRunData["free"];
        // Each cell index in free[0] starts its symbol animation without waiting. The 2-second
        // wait below lets them play before the retrigger with the count in free[1].
        foreach (KeyValuePair<string, Json> property in freeData[0])
        {
            _rollerType1.showCurSymbolAni((int)property.Value, "1").Single().Start();
        }

        yield return CoroutineV2.WaitTime(2);
        yield return _controller.OnRetriggerFreeGame((int)freeData[1]).Single().Start();
    }

    protected override bool CheckGetFreeSpinData()
    {
        // Returns true only when "free" exists and its element 1 is above zero.
        Json CheckData = GameRunData["free"];
        if (CheckData == null)
        {
            return false;
        }

        int getFreeGame = (int)CheckData[1];
        if (getFreeGame <= 0)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// "gr" lists 1-based reel numbers. Each one sets BGReelData[n - 1] to 1 before the golden-run
    /// count below, so respun reels join a consecutive run.
    /// </summary>
    protected override IEnumerator ShowChangAniBeforGet()
    {
        if (GameRunData["gr"] != null)
        {
            Json respinReelData = GameRunData["gr"];
            DebugEx.Log("FS GR Data is : " + respinReelData);
            foreach (var reelIndex in respinReelData)
            {
                DebugEx.Log(reelIndex.Value);
                BGReelData[reelIndex.Value.IntValue - 1] = 1;
                FSRoller40.ShowReelEffect(reelIndex.Value);
                yield return CoroutineV2.WaitTime(0.45f);
                BGRoller.ReSpinGoldWheel(reelIndex.Value);
            }
        }

        yield return CoroutineV2.WaitTime(0.6f);

        //Gold Reel
        int startReel;
        // A count of 4 is what gates the jackpot overlay below. startReel is the 0-based scan
        // start the counter reports.
        int goldNum = CheckcontinuousGoldenReel(out startReel);
        DebugEx.Log("連續金輪數量 : " + goldNum + " 開始輪軸 " + startReel);

        //海怪, 結算前播放
        if (GameRunData["a3"])
        {
            SetGoldenReelAward(FSRoller40.Rows_3.transform, goldNum, GameRunData["a3"]);
            SlotController.SlotSoundPool.Play(40132);
            // The overlay is placed relative to the start reel, for example startReel 1 gives x =
            // 0.
            FSRoller40.Rows_3.transform.localPosition = new Vector3((startReel - 1) * reelGap, 0);
            FSRoller40.Rows_3.transform.gameObject.SetActive(true);
            yield return CoroutineV2.WaitTime(1f);
            JoinWinMoney(GameRunData["a3"]);
            SlotController.SlotSoundPool.Play(SlotCommonData.GetSoundStartId(_setting.ID, SlotDefaultSound.AllLineWin));
            FSRoller40.ShowSpecialWin(GameRunData["a3"]).Single().Start();
            SlotController.SlotSoundPool.Play(40133);
            yield return CoroutineV2.WaitTime(2.283f);
        }

        //海王JP, 結算前播放
        if (goldNum == 4 && GameRunData["jp"])
        {
            SlotController.SlotSoundPool.Play(40132);
            // Rows_4 is indexed by the 0-based start reel.
            FSRoller40.Rows_4[startReel].SetActive(true);
            yield return CoroutineV2.WaitTime(1f);
            SlotController.SlotSoundPool.Play(40133);
            int soundID = SlotCommonData.GetSoundStartId(_setting.ID, SlotDefaultSound.OnBonus);
            SlotController.SlotSoundPool.Play(soundID);
            yield return CoroutineV2.WaitTime(2f);
            SlotController.SlotSoundPool.Stop(soundID);
        }

        //寶箱X5, 結算前播放
        if (GameRunData["a5"])
        {
            SetGoldenReelAward(FSRoller40.Rows_5.transform, goldNum, GameRunData["a5"]);
            FSRoller40.Rows_5.SetActive(true);
            FSRoller40.Rows_5.GetComponent<Animator>().Play("Slot40_RowJP_X5_Start");
            SlotController.SlotSoundPool.Play(40132);

            yield return CoroutineV2.WaitTime(1f);
            SlotController.SlotSoundPool.Play(40133);
            JoinWinMoney(GameRunData["a5"]);
            SlotController.SlotSoundPool.Play(SlotCommonData.GetSoundStartId(_setting.ID, SlotDefaultSound.AllLineWin));
            FSRoller40.ShowSpecialWin(GameRunData["a5"]).Single().Start();
            yield return CoroutineV2.WaitTime(2.283f);
            // The two waits back to back give 2.943 seconds before the bonus sound.
            yield return CoroutineV2.WaitTime(0.66f);
            SlotController.SlotSoundPool.Play(40133);
            int soundID = SlotCommonData.GetSoundStartId(_setting.ID, SlotDefaultSound.OnBonus);
            SlotController.SlotSoundPool.Play(soundID);
            yield return CoroutineV2.WaitTime(1.5f);
            SlotController.SlotSoundPool.Stop(soundID);
        }

        //Bonus
        if (GameRunData["jp"] != null)
        {
            Json bonusData = GameRunData["jp"];
            RollerBase.RollerMask.SetActive(true);

            yield return CoroutineV2.WaitTime(1f);
            SlotController.SlotSoundPool.Play(40407);
            yield return CoroutineV2.WaitTime(0.267f);
            FSRoller40.DoorAni.SetActive(true);
            FSRoller40.DoorAni.GetComponentInChildren<Animator>().Play("Door_Close");

            yield return CoroutineV2.WaitTime(0.267f);
            yield return _controller.OnBonusGame(new object[] { bonusData, false }, SlotDefaultSound.BonusBg)
                .Single().Start();
            _controller.SlotBg.texture = _setting.FreeSpinBGTexture;

            //等待關門動畫完成
            yield return new WaitUntil(() =>
                FSRoller40.DoorAni.GetComponentInChildren<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime >=
                0.99f);

            FSRoller40.DoorAni.SetActive(false);
            DebugEx.Log("Bonus Game win money is " + bonusData[2]);
            // 得分由 SlotBonusGame_40 加到 BonusGameTotalWin, OnBonusGame 加回免費遊戲
        }

        // Hides every child of the award container before the round's money check.
        foreach (Transform child in FSRoller40.GoldenReelAwardContent.transform)
        {
            child.gameObject.SetActive(false);
        }

        yield return CheckGetMoneyReturnRunState();
    }

    protected override IEnumerator ShowResult()
    {
        // When free spins are won, the free-spin sound plays for 2 seconds. Otherwise the roller's
        // no-reward wait runs. Symbol animations are cleared in both cases.
        if (_setting.IsHaveFreeSpin && CheckGetFreeSpinData())
        {
            int soundId = SlotCommonData.GetSoundStartId(_setting.ID, SlotDefaultSound.OnFreeSpin);
            SlotController.SlotSoundPool.Play(soundId);
            yield return CoroutineV2.WaitTime(2).Start();
            SlotController.SlotSoundPool.Stop(soundId);
        }
        else
        {
            yield return RollerBase.NoRewardResultWait().Single().Start();
        }

        RollerBase.RemoveAllSymBolAni();
    }

    /// <summary>
    /// Walks reels 1 to 5 from left to right with a 1-second wait after each animation, so the
    /// animations play one at a time. A merged reel animates cell reelIndex - 1 + 5 (row 1 of that
    /// column). A ratio other than 1 uses variant 12 + ratio, so ratio 3 on reel 2 animates cell 6
    /// with variant 15.
    /// </summary>
    public IEnumerator ShowWildAni()
    {
        Dictionary<int, int> mergeReelRatio = ComputeMergeReel();

        for (int reelIndex = 1; reelIndex <= 5; reelIndex++)
        {
            if (mergeReelRatio.ContainsKey(reelIndex))
            {
                SlotController.SlotSoundPool.Play(40134);
                if (mergeReelRatio[reelIndex] == 1)
                {
                    FSRoller40.AddChangeAniObj(reelIndex - 1 + 5, "2").Single().Start(); //播放動畫
                }
                else
                {
                    FSRoller40.AddChangeAniObj(reelIndex - 1 + 5, "2", 12 + mergeReelRatio[reelIndex]).Single().Start(); //播放動畫
                }

                yield return CoroutineV2.WaitTime(1);
            }

            if (singleAwardWild.Count >= 0)
            {
                // Checks rows 0 to 3 of this column. For example, reel 3, row 2 is cell 12.
                for (int row = 0; row < 4; row++)
                {
                    int symbolIndex = reelIndex - 1 + row * 5;
                    DebugEx.Log(symbolIndex);
                    if (singleAwardWild.ContainsKey(symbolIndex))
                    {
                        SlotController.SlotSoundPool.Play(40134);
                        DebugEx.Log("顯示單獨中獎的圖標動畫index " + symbolIndex + "倍率" +
                                    singleAwardWild[symbolIndex]);
                        _rollerType1.showCurSymbolAni(symbolIndex, "1", 12 + singleAwardWild[symbolIndex]).Single()
                            .Start(); //播放動畫
                        yield return CoroutineV2.WaitTime(1);
                    }
                }
            }
        }
    }

    /// <summary>
    /// For each way win, every listed cell on an all-wild column is dropped from that way's cell
    /// list and added to noShowIndex. Its 1-based column (index % 5 + 1) is mapped to the
    /// multiplier of the "wild" group that lists the cell. Cell 12 maps to column 3. An empty map
    /// is returned when there are no way wins.
    /// </summary>
    public Dictionary<int, int> ComputeMergeReel()
    {
        //從Server取得長滾環資料
        Json allReelWild = GameRunData["way"];
        Dictionary<int, int> mergeReelRatio = new Dictionary<int, int>(); //ReelIndex,Ratio
        if (allReelWild == null)
        {
            return mergeReelRatio;
        }

        for (int i = 0;
             i < allReelWild.Count;
             i++) //用來紀錄有哪幾個線條是中獎線,既然知道了哪個line是中獎線,接下來從該線中的log去比對哪個index是wild
        {
            List<string> removeType = new List<string>();
            DebugEx.Log(allReelWild[i][0] + "is way win index");
            foreach (KeyValuePair<string, Json> singleLine in allReelWild[i][0])
            {
                if (CheckInAllWildReel(singleLine.Value.IntValue)) //檢查是否該Index是原本IndexData滾輪中剛好是Wild
                {
                    removeType.Add(singleLine.Key);
                    if (noShowIndex.Contains(singleLine.Value) == false)
                    {
                        noShowIndex.Add(singleLine.Value);
                    }

                    if (mergeReelRatio.ContainsKey(singleLine.Value.IntValue % 5 + 1) == false)
                    {
                        Json wildData = GameRunData["wild"];
                        DebugEx.Log("Wild data is " + wildData);
                        foreach (KeyValuePair<string, Json> totalRatio in wildData)
                        {
                            foreach (KeyValuePair<string, Json> eachRatio in totalRatio.Value)
                            {
                                if (eachRatio.Value.IntValue == singleLine.Value.IntValue)
                                {
                                    mergeReelRatio.Add(singleLine.Value % 5 + 1, int.Parse(totalRatio.Key));
                                }
                            }
                        }
                    }
                }
            }

            foreach (string key in removeType)
            {
                allReelWild[i][0].Remove(key);
            }
        }

        //mergerato根據reel index小到大排
        if (mergeReelRatio.Count != 0)
        {
            // The map is sorted by reel number for the log below. ShowWildAni looks reels up by
            // key, so it does not rely on this order.
            mergeReelRatio = mergeReelRatio.OrderBy(x => x.Key).ToDictionary(x => x.Key, x => x.Value);
        }

        foreach (KeyValuePair<int, int> keyRatio in mergeReelRatio)
        {
            DebugEx.Log("Reel is " + keyRatio.Key + " value is " + keyRatio.Value);
        }

        return mergeReelRatio;
    }

    /// <summary>
    /// Returns true when the cell's column (index % 5) is flagged 1 in AllWildData. Cell 9 checks
    /// column 4.
    /// </summary>
    private bool CheckInAllWildReel(int symbolIndex)
    {
        DebugEx.Log("檢查" + symbolIndex + "是否在AllWildData裡面");
        for (int i = 0; i < 5; i++)
        {
            if (AllWildData[i].IntValue == 1 && symbolIndex % 5 == i)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// For each scan start i from 0 to 2, skips leading 0s and counts the first run of 1s. The best
    /// count is kept with &gt;=, so ties go to the later start, which becomes startReel.
    /// [0,1,1,1,0] returns 3 with startReel 1. All zeros returns 0 with startReel 2.
    /// </summary>
    public int CheckcontinuousGoldenReel(out int startReel)
    {
        int maxContinuos = 0;
        bool startContinuous = false;
        startReel = 0;
        for (int i = 0; i < 3; i++)
        {
            startContinuous = false;
            int continuous = 0;
            for (int j = i; j < 5; j++)
            {
                if (startContinuous == false)
                {
                    if ((int)BGReelData[j] == 1)
                    {
                        startContinuous = true;
                        continuous++;
                    }
                }
                else
                {
                    if ((int)BGReelData[j] == 1)
                    {
                        continuous++;
                    }
                    else
                    {
                        break;
                    }
                }
            }

            if (continuous >= maxContinuos)
            {
                maxContinuos = continuous;
                startReel = i;
            }
        }

        return maxContinuos;
    }

    //跳大獎時,設定數值
    public void SetGoldenReelAward(Transform trans, int reels, double money)
    {
        Transform GoldenReel = trans.Find("GoldenRow");
        double multi = (money) / (SlotController.CommonData.GetTotalBet(_setting.ID));
        float totalCoin = 0;
        if (reels == 3)
        {
            totalCoin = CSSettingsV3.SlotFixedBvalue(_setting.ID, 1049);
        }
        else if (reels == 5)
        {
            totalCoin = CSSettingsV3.SlotFixedBvalue(_setting.ID, 1149);
        }
        else
        {
            DebugEx.LogWarning("X輪獎有問題");
        }

        // The first two labels fill string-table formats with the reel count and the coin value.
        GoldenReel.Find("Text").GetComponent<UnityEngine.UI.Text>().text =
            string.Format(CSSettingsV3.String.Get(22308), reels);
        GoldenReel.Find("Text2").GetComponent<UnityEngine.UI.Text>().text =
            string.Format(CSSettingsV3.String.Get(22309), totalCoin);
        GoldenReel.Find("Text3").GetComponent<UnityEngine.UI.Text>().text = "*" + multi;
    }
}
