/*
 * Two state classes run game 42: MainState_42 drives base-game spins and FreeSpinState_42 drives
 * each free spin, each by executing its StepAction coroutines in array order. Each spin fetches a
 * server result into GameRunData. The "ho" entry then overwrites slot cells with the symbols it
 * maps to positions. The "hi"/"hi2" entries and the all-SS flag bSpJp route a spin into a
 * hold-spin (RunReSpin) instead of a normal payout. When "ft" and "free" are present,
 * MainState_42.RunFreeSpin sets the free state's round counters and loops controller.RunSpin over
 * it. Afterwards it copies the free-spin slot back onto the main reels and restores the main game.
 */
using UnityEngine;
using Common.Settings;
using Common.Net;
using EngineU5.NetManagerV2;
using Common.Net.Internal;
using Common.Audio;
using EngineU5;

//老虎機42
public class FreeSpinState_42 : BaseFreeSpinState
{
    public FreeSpinState_42() { }
    /// <summary>
    /// Casts the shared _rollerType1 on each access, so the state assumes it was given a
    /// FreeSpinRoller_42; any other roller type makes the cast throw InvalidCastException.
    /// </summary>
    protected FreeSpinRoller_42 _freeSpinRoller
    {
        get
        {
            return (FreeSpinRoller_42)_rollerType1;
        }
    }

    public override void SetData(SlotController controller, BaseSlotSetting setting, BaseGameUI gameBase)
    {
        // Assigned after base.SetData so this value replaces whatever the base set for
        // SpinLimitRound.
        base.SetData(controller, setting, gameBase);
        SpinLimitRound = 9999;
    }

    protected override void CheckUseFunc()
    {
        // Steps run in this array order. Compared with the main state, the free state also runs
        // CheckJp, puts CheckReSpin before CheckCanRun, and ends with the retrigger check instead
        // of CheckFreeSpin.
        StepAction = new System.Collections.IEnumerator[]
        {
            CheckReSpin(),
            CheckCanRun(),
            StopGetGameRunDataAni(),
            ShowChangAniBeforGet(),
            ShowResult(),
            CheckJp(),
            ShowAllRewardWin(),
            CheckBigWin(),
            ShowChangAniAfterGet(),
            CheckRetriggerFreeSpin()
        };
    }

    protected override System.Collections.IEnumerator CheckCanRun()
    {
        // Wild positions and wild animation objects are cleared at the start of every free spin so
        // the previous spin's wilds are not shown again.
        _freeSpinRoller.setHoldSpinMoneyObj(true);
        _freeSpinRoller.wildIndex.Clear();
        _freeSpinRoller.wildAniObj.ExRemoveAllChildren();

        // RunFreeSpin decrements SpinRound before each spin, so a difference of 1 means this is
        // the first free spin. For example, with SpinMaxRound 8 the first spin sees SpinRound 7.
        if (SpinMaxRound - SpinRound == 1)
        {
            SlotController.SlotSoundPool.Play(42133);
            // Animates the round total counting up with 0 spent. With SpinMaxRound 8, i runs 1..8,
            // giving eight frames 0.25s apart (2s), followed by a 0.5s pause.
            for (int i = SpinMaxRound - SpinRound; i <= SpinMaxRound; i++)
            {
                _freeSpinRoller.setHoldSpinCountText(string.Format(CSSettingsV3.String.Get(22323), 0, i));
                yield return new WaitForSeconds(0.25f);
            }

            yield return new WaitForSeconds(0.5f);
        }

        // Shows spent/total rounds; with SpinMaxRound 8 and SpinRound 5 the format gets 3 and 8.
        _freeSpinRoller.setHoldSpinCountText(string.Format(CSSettingsV3.String.Get(22323), SpinMaxRound - SpinRound, SpinMaxRound));
        yield return base.CheckCanRun();
    }

    public override System.Collections.IEnumerator GetGameInData()
    {
        GameInData = new Json();
        GameInData["reel"] = Json.Parse("[]");
        GameInData["slot"] = Json.Parse("[]");

        _freeSpinRoller.wildAniObj.ExRemoveAllChildren();

        // Free-spin reels come from WheelClient keys offset by 1001, so column 0 reads key 1001
        // and column 4 reads 1005. Each column gets its symbol list plus a random starting stop
        // index within that list.
        for (int i = 0; i < _rollerType1.RollerColumnNum; i++)
        {
            Json symbolList = (Json)CSSettingsV3.Slot042.WheelClient[1001 + i]["symbol_list"];
            GameInData["reel"].AddItem(symbolList);
            GameInData["slot"].AddItem((Json)RandomEx.GetInt(0, symbolList.Count - 1));
        }
        yield break;
    }

    public override System.Collections.IEnumerator GetGameRunData()
    {
        Slot42_FgSpinRequest request = new Slot42_FgSpinRequest();
        yield return NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(request);
        CasinoResponse response = request.Result;

        // On failure GameRunData is not reassigned; the error is only reported through
        // CSMessage.NetError.
        if (response.IsValid)
        {
            GameRunData = response.Data;
            int goOnIndex = 0;

            // "ho"[0] maps a symbol id (as a string key) to a set of cell positions (as string
            // values). For example, {"25":{"a":"3"}} sets slot[3] to 25 before the reels are
            // shown.
            if ((bool)GameRunData["ho"])
            {
                var doUpdate = GameRunData["ho"][0];
                foreach (System.Collections.Generic.KeyValuePair<string, Json> symbolEntry in doUpdate)
                {
                    foreach (System.Collections.Generic.KeyValuePair<string, Json> position in symbolEntry.Value)
                    {
                        int index = int.Parse((string)position.Value);
                        GameRunData["slot"][index] = (Json)int.Parse(symbolEntry.Key);
                        goOnIndex++;
                    }
                }
            }
        }
        else
        {
            CSMessage.NetError(request.Method, response.Status, string.Empty);
        }
    }

    protected override System.Collections.IEnumerator ShowChangAniAfterGet()
    {
        // The RunState from the check is yielded as the step's result so the step runner can act
        // on it.
        yield return CheckGetFreeOrBonusRunState42();
    }

    protected RunState CheckGetFreeOrBonusRunState42()
    {
        // Without a free/bonus trigger, a missing "hi" means nothing more happens this round. On
        // the last round (SpinRound 0) the hold-spin counter text is switched and music stops
        // before skipping.
        if (!CheckGetFreeOrBonus())
        {
            if (GameRunData["hi"] == null)
            {
                if (SpinRound == 0)
                {
                    _freeSpinRoller.setHoldSpinCountText(CSSettingsV3.String.Get(22324));
                    CSAudio.StopMusic();
                }
                return RunState.SkipRun;
            }
            else
            {
                return RunState.ReSpinRun;
            }
        }
        else
        {
            return RunState.None;
        }
    }

    protected override bool CheckGetMoney()
    {
        // Any "hi" entry counts as a win so the round is not treated as empty even if the base
        // check finds no payout.
        if (GameRunData["hi"] != null)
        {
            return true;
        }
        else
        {
            return base.CheckGetMoney();
        }
    }

    protected override System.Collections.IEnumerator CheckReSpin()
    {
        // A free spin enters the hold-spin phase only when the server sent "hi". The collect
        // counter starts from "hiGetNum", which the main state computes when it processes "ho".
        Json respinData = GameRunData["hi"];
        if (respinData == null)
        {
            yield break;
        }

        _freeSpinRoller.resetCollectNum();
        _freeSpinRoller.setCollectText((int)GameRunData["hiGetNum"]);
        yield return CoroutineV2.Single(_freeSpinRoller.RunReSpin(true)).Start(this);
        // After the hold-spin, the last free round shows a closing text and stops music; otherwise
        // the free-spin background music restarts.
        if (SpinRound == 0)
        {
            _freeSpinRoller.setHoldSpinCountText(CSSettingsV3.String.Get(22261));
            CSAudio.StopMusic();
        }
        else
        {
            CSAudio.PlaySlotUse(_setting, SlotDefaultSound.FreeSpinBg);
        }
    }

    protected override RunState CheckGetMoneyReturnRunState()
    {
        // Same routing as the free/bonus check but keyed on money: no win and no "hi" gives
        // SkipRun, no win with "hi" gives ReSpinRun, and any win gives None.
        if (!CheckGetMoney())
        {
            if (GameRunData["hi"] == null)
            {
                if (SpinRound == 0)
                {
                    _freeSpinRoller.setHoldSpinCountText(CSSettingsV3.String.Get(22324));
                    CSAudio.StopMusic();
                }
                return RunState.SkipRun;
            }
            else
            {
                return RunState.ReSpinRun;
            }
        }
        else
        {
            return RunState.None;
        }
    }

    protected override System.Collections.IEnumerator CheckRetriggerFreeSpin()
    {
        // Retriggers only when CheckGetFreeSpinData accepts the result; symbol animations are
        // removed first so the popup is not drawn over them.
        if (!CheckGetFreeSpinData()) yield break;

        RollerBase.RemoveAllSymBolAni();

        var freeData = GameRunData["free"];
        // The retrigger popup text is formatted with the Wilds value of the BonusInfo entry
        // selected by the main game's "fi" value, and freeData[1] is passed as the number of added
        // rounds.
        yield return CoroutineV2.Single(_controller.OnRetriggerFreeGame((int)freeData[1], (Json)string.Format(CSSettingsV3.String.Get(22327), CSSettingsV3.Slot042.BonusInfo[(int)this.CommonData.GameRunData(GameType.MAIN)["fi"]].Wilds))).Start(null);
        // Counts the displayed total up to SpinMaxRound. For example, with SpinMaxRound 12 and 4
        // added rounds, it shows totals 8 through 12 in 0.25s steps, then pauses 0.5s.
        for (int i = SpinMaxRound - (int)freeData[1]; i <= SpinMaxRound; i++)
        {
            _freeSpinRoller.setHoldSpinCountText(string.Format(CSSettingsV3.String.Get(22323), SpinMaxRound - SpinRound, i));
            yield return new WaitForSeconds(0.25f);
        }

        yield return new WaitForSeconds(0.5f);
    }
}

/// <summary>
/// 玩法：42
/// </summary>
public class MainState_42 : BaseMainState
{
    /// <summary>
    /// Values match the symbol ids in GameRunData["slot"] and "ho". SS_1..SS_200 (13-24) are priced
    /// through fixed values, and SS_big..SS_mega (25-27) are priced through jackpots in
    /// StopGetGameRunDataAni.
    /// </summary>
    public enum SymbolType
    {
        Bonus = 1,
        SS = 2,
        Wild = 3,
        SA = 4,
        SB = 5,
        SC = 6,
        SD = 7,
        SE = 8,
        K = 9,
        Q = 10,
        j = 11,
        Num_9 = 12,
        SS_1 = 13,
        SS_2 = 14,
        SS_3 = 15,
        SS_4 = 16,
        SS_5 = 17,
        SS_10 = 18,
        SS_15 = 19,
        SS_20 = 20,
        SS_50 = 21,
        SS_100 = 22,
        SS_200 = 23,
        SS_250 = 24,
        SS_big = 25,
        SS_super = 26,
        SS_mega = 27,
    }

    /// <summary>
    /// True when every cell of the spin's original slot is SS or 0. The flag then forces the
    /// hold-spin path even without "hi2". It is reset at the start of each spin in CheckCanRun.
    /// </summary>
    private bool bSpJp = false;
    public MainState_42() { }
    /// <summary>
    /// Looked up from the controller on every access and cast to FreeSpinState_42; RunFreeSpin sets
    /// its round counters directly.
    /// </summary>
    private FreeSpinState_42 freeState
    {
        get
        {
            return (FreeSpinState_42)_controller.GetState(GameType.FREESPIN);
        }
    }

    private Roller_42 freeRoller
    {
        get
        {
            return (Roller_42)_controller.GetGameUI(freeState);
        }
    }

    protected Roller_42 _SpinRoller
    {
        get
        {
            return (Roller_42)_rollerType1;
        }
    }

    protected override void CheckUseFunc()
    {
        // Base-game steps in execution order: the win display runs before CheckFreeSpin,
        // CheckReSpin, and resource collection.
        StepAction = new System.Collections.IEnumerator[]
        {
            CheckCanRun(),
            StopGetGameRunDataAni(),
            ShowChangAniBeforGet(),
            ShowResult(),
            ShowAllRewardWin(),
            CheckBigWin(),
            ShowChangAniAfterGet(),
            CheckFreeSpin(),
            CheckReSpin(),
            CheckGetResoure()
        };
    }

    protected override System.Collections.IEnumerator CheckCanRun()
    {
        bSpJp = false;
        _SpinRoller.wildIndex.Clear();
        _SpinRoller.wildAniObj.ExRemoveAllChildren();
        // A null GameRunData, such as after a failed request, clears both resource lists and
        // yields StopRun so the spin does not continue.
        if (GameRunData == null)
        {
            ResourceList = null;
            ExResourceList = null;
            yield return RunState.StopRun;
        }
        else
        {
            if (GameRunData["ext_get"] == null)
            {
                // "ext_get" is defaulted to an empty array so the resource conversion below always
                // receives an array.
                GameRunData["ext_get"] = Json.Parse("[]");
            }

            Engine.Resource.ResourceManager.AddResourceItemsFromServer(GameRunData["pay"]);
            ResourceList = Engine.Resource.ResourceManager.GetResoureItemsFromServer(GameRunData["get"]);
            ExResourceList = Engine.Resource.ResourceManager.GetResoureItemsFromServer(GameRunData["ext_get"]);

            yield return CoroutineV2.Single(_controller.OnSpin(this)).Start(null);

            // Ready-hand reels are computed from the server slot here and computed again in
            // StopGetGameRunDataAni after "ho" has rewritten cells.
            ReadyHandData = this.CommonData.FindSymbolOnRoller(RollerBase.RollerData, GameRunData["slot"], _rollerType1.ReadyHandSymbolType);
            ReadyHandData = FindReadyHandReel(ReadyHandData);
        }
    }

    public override System.Collections.IEnumerator GetGameInData()
    {
        GameInData = new Json();
        GameInData["reel"] = Json.Parse("[]");
        GameInData["slot"] = Json.Parse("[]");

        // Main reels use WheelClient keys 1 through RollerColumnNum, whereas the free state reads
        // keys from 1001 upward.
        for (int i = 1; i <= _rollerType1.RollerColumnNum; i++)
        {
            Json symbolList = (Json)CSSettingsV3.Slot042.WheelClient[i]["symbol_list"];
            GameInData["reel"].AddItem(symbolList);
            GameInData["slot"].AddItem((Json)RandomEx.GetInt(0, symbolList.Count - 1));
        }
        yield break;
    }

    public override System.Collections.IEnumerator GetGameRunData()
    {
        var request = new Slot42_SpinRequest(this.CommonData.GetTotalBet(_setting.ID));
        request = new Slot42_SpinRequest(this.CommonData.GetTotalBet(_setting.ID));
        yield return NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(request);
        CasinoResponse response = request.Result;
        if (response.IsValid)
        {
            GameRunData = response.Data;
        }
        else
        {
            CSMessage.NetError(request.Method, response.Status, string.Empty);
        }
    }

    protected override System.Collections.IEnumerator StopGetGameRunDataAni()
    {
        Json scatter = GameRunData["scatter"];
        if (scatter != null)
        {
            // Any scatter result resets the hold-spin money display before this spin's values are
            // applied.
            _SpinRoller.resetHoldSpinMoney();
        }

        if ((bool)GameRunData["ho"])
        {
            var doUpdate = GameRunData["ho"][0];
            double money = 0;
            int goOnIndex = 0;
            bSpJp = true;
            // bSpJp is checked against the slot before the "ho" rewrite. For example, [2,0,2,2,0]
            // keeps it true, but any 5 in the slot clears it.
            for (int i = 0; i < GameRunData["slot"].Count; i++)
            {
                if ((int)GameRunData["slot"][i] != (int)SymbolType.SS && (int)GameRunData["slot"][i] != 0)
                {
                    bSpJp = false;
                    break;
                }
            }

            foreach (System.Collections.Generic.KeyValuePair<string, Json> symbolEntry in doUpdate)
            {
                foreach (System.Collections.Generic.KeyValuePair<string, Json> position in symbolEntry.Value)
                {
                    int index = int.Parse((string)position.Value);
                    GameRunData["slot"][index] = (Json)int.Parse(symbolEntry.Key);
                    //連線:計算總金額
                    if ((bool)GameRunData["hi2"] || bSpJp)
                    {
                        int symbol = int.Parse(symbolEntry.Key);
                        if (symbol >= 25) money += Engine.GameDatas.GameDatasManager.Get<Common.Data.SlotData>().GetJP((SlotJackpotType)(symbol - 25 + 1), 42, SlotController.CommonData.GetBetLevel(42));
                        else money += CSSettingsV3.SlotFixedBvalue(42, 1200 + symbol - 13) * this.CommonData.GetTotalBet(42);
                        goOnIndex++;
                    }
                }
            }

            // The total and the replaced-cell count are stored back into GameRunData so
            // CheckReSpin and the free state can read "hiGetMoney" and "hiGetNum".
            if ((bool)GameRunData["hi2"] || bSpJp)
            {
                GameRunData["hiGetMoney"] = (Json)money;
                GameRunData["hiGetNum"] = (Json)goOnIndex;
            }
        }
        ReadyHandData = this.CommonData.FindSymbolOnRoller(RollerBase.RollerData, GameRunData["slot"], _rollerType1.ReadyHandSymbolType);
        ReadyHandData = FindReadyHandReel(ReadyHandData);
        yield return base.StopGetGameRunDataAni();
    }

    protected override System.Collections.IEnumerator ShowResult()
    {
        // Free-game, hold-spin and all-SS results play an extra sound and wait 1s before the
        // standard no-reward wait.
        if (GameRunData["ft"] != null || GameRunData["hi2"] != null || bSpJp)
        {
            SlotController.SlotSoundPool.Play(42401);
            yield return new WaitForSeconds(1.0f);
        }
        yield return CoroutineV2.Single(RollerBase.NoRewardResultWait()).Start(null);
        RollerBase.RemoveAllSymBolAni();
    }

    protected override System.Collections.IEnumerator CheckFreeSpin()
    {
        Json ftData = GameRunData["ft"];
        if (ftData == null)
        {
            yield break;
        }

        // Before the choice page the reels are masked and the music is swapped. When "ft" equals
        // 1, a hold-spin runs before the free spins.
        yield return new WaitForSeconds(2.0f);
        RollerBase.RollerMask.SetActive(true);
        CSAudio.StopMusic();
        CSAudio.PlaySlotUse(_setting, SlotDefaultSound.ExBg1);
        yield return CoroutineV2.Single(openChoicePage()).Start(null);
        if ((int)ftData == 1)
        {
            _SpinRoller.resetCollectNum();
            _SpinRoller.setCollectText((int)GameRunData["hiGetNum"]);
            yield return CoroutineV2.Single(_SpinRoller.RunReSpin(false)).Start(null);
        }

        Json freeData = GameRunData["free"];
        // The choice page may end without free spins; with no "free" entry, the step ends here.
        if (freeData == null)
        {
            yield break;
        }

        yield return CoroutineV2.Single(BeforFreeSpinAni()).Start(null);
        CSAudio.StopMusic();
        yield return CoroutineV2.Single(RunFreeSpin((int)freeData[1])).Start(null);
        Json slotData = this.CommonData.GameRunData(GameType.FREESPIN)["slot"];
        // Unless the main result's "hi2" is truthy, each main slot cell is overwritten with the
        // final free-spin symbol, and both sprite layers are redrawn to match.
        for (int i = 0; i < slotData.Count; i++)
        {
            if (!(bool)this.CommonData.GameRunData(GameType.MAIN)["hi2"])
            {
                this.CommonData.GameRunData(GameType.MAIN)["slot"][i] = slotData[i];
                _SpinRoller.ReSetSymbolSprit(i, (int)slotData[i]);
                _SpinRoller.ReSetSymbolSpritByOtherLayer(i, (int)slotData[i]);
            }
        }

        RollerBase.RemoveAllSymBolAni();
    }

    protected override RunState CheckGetMoneyReturnRunState()
    {
        if (!CheckGetMoney())
        {
            // With no payout, SkipRun is returned only when neither "hi2" nor the all-SS flag asks
            // for a hold-spin.
            if (GameRunData["hi2"] == null && !bSpJp)
            {
                return RunState.SkipRun;
            }
            else
            {
                return RunState.ReSpinRun;
            }
        }
        else
        {
            return RunState.None;
        }
    }

    protected override bool CheckGetMoney()
    {
        // Hold-spin, all-SS and free-game results all count as wins here, before the base payout
        // check runs.
        if (GameRunData["hi2"] != null || bSpJp)
        {
            return true;
        }
        if (GameRunData["ft"] != null)
        {
            return true;
        }
        return base.CheckGetMoney();
    }

    protected override System.Collections.IEnumerator CheckReSpin()
    {
        Json respinData = GameRunData["hi2"];
        if (respinData == null && !bSpJp)
        {
            yield break;
        }

        _SpinRoller.resetCollectNum();
        _SpinRoller.setCollectText((int)GameRunData["hiGetNum"]);
        yield return CoroutineV2.Single(_SpinRoller.RunReSpin(true)).Start(null);
    }

    protected override void CheckNoAutoToRewardWin()
    {
        // Win lines are replayed here only in manual mode and only for spins with no free game,
        // hold-spin or all-SS result.
        if (_controller.IsAutoMode != AutoMode.None)
        {
            return;
        }

        if (GameRunData["ft"] != null || GameRunData["hi2"] != null || bSpJp)
        {
            return;
        }


        // Line wins take priority, then way wins; a scatter-only result still goes through the
        // line display with a null line entry.
        if (GameRunData["line"] != null)
        {
            CoroutineV2.Single(ShowLineScatterWin(GameRunData["line"], GameRunData["scatter"], true)).Start(this);
        }
        else if (GameRunData["way"] != null)
        {
            CoroutineV2.Single(ShowWayScatterWin(GameRunData["way"], GameRunData["scatter"], true)).Start(this);
        }
        else if (GameRunData["scatter"] != null)
        {
            CoroutineV2.Single(ShowLineScatterWin(GameRunData["line"], GameRunData["scatter"], true)).Start(this);
        }
    }

    protected override System.Collections.IEnumerator ShowChangAniAfterGet()
    {
        yield return CheckGetFreeOrBonusRunState42();
    }

    protected RunState CheckGetFreeOrBonusRunState42()
    {
        if (!CheckGetFreeOrBonus())
        {
            if (GameRunData["hi2"] == null && !bSpJp)
            {
                return RunState.SkipRun;
            }
            else
            {
                return RunState.ReSpinRun;
            }
        }
        else
        {
            return RunState.None;
        }
    }

    protected override bool CheckGetFreeOrBonus()
    {
        // Any of "ft", "bonus" or "rs" counts as a free or bonus trigger; otherwise this returns
        // false.
        if (GameRunData["ft"] != null)
        {
            return true;
        }

        if (GameRunData["bonus"] != null)
        {
            return true;
        }

        if (GameRunData["rs"] != null)
        {
            return true;
        }

        return false;
    }

    public System.Collections.IEnumerator openChoicePage()
    {
        yield return BaseChoicePage.ShowUI(_controller.SlotBonusGameContent, new object[] { _controller, this, _setting });
    }

    private System.Collections.IEnumerator RunFreeSpin(int num)
    {
        // The free state's counters are set before its data loads. AllSpinWinMoney is zeroed so
        // the end screen shows only this session's total.
        freeState.SpinRound = num;
        freeState.SpinMaxRound = num;
        freeState.AllSpinWinMoney = 0;
        yield return CoroutineV2.Single(freeState.GetGameInData()).Start(null);
        freeRoller.ReSetRollerData(freeState.GameInData);
        yield return CoroutineV2.Single(freeRoller.InitialUI()).Start(null);
        yield return CoroutineV2.Single(FreeSpinChangeBg()).Start(null);
        yield return CoroutineV2.Single(_controller.ShowFreeSpinRoller()).Start(null);
        yield return CoroutineV2.Single(freeRoller.StartGameAni()).Start(null);

        // SpinRound is decremented before each spin, so the bottom bar shows 1 on the first spin.
        // For example, num 8 gives SpinRound 7, and 8 - 7 = 1.
        while (freeState.SpinRound > 0)
        {
            freeState.SpinRound--;
            _controller.BottomFreeSpin.SetCurrentRound(freeState.SpinMaxRound - freeState.SpinRound);

            yield return CoroutineV2.Single(_controller.RunSpin(freeState, string.Empty, 0, false)).Start(null);

            // A spin that returns no data sets SpinRound to 0, which ends the loop without showing
            // the end screen.
            if (freeState.GameRunData == null)
            {
                freeState.SpinRound = 0;
                continue;
            }

            // After the final spin there is a 2s wait, and then the end screen shows the
            // accumulated free-spin win.
            if (freeState.SpinRound == 0)
            {
                yield return CoroutineV2.WaitTime(2f).Start(null);
                yield return CoroutineV2.Single(_controller.ShowEndUI(freeState.AllSpinWinMoney)).Start(null);
            }
        }

        // The free state's background change runs first, followed by the switch back to the main
        // game and its start animation, and then the base music restarts.
        yield return CoroutineV2.Single(freeState.FreeSpinChangeBg()).Start(null);
        yield return CoroutineV2.Single(_controller.ShowMainGame()).Start(null);
        yield return CoroutineV2.Single(RollerBase.StartGameAni()).Start(null);

        CSAudio.PlaySlotUse(_setting, SlotDefaultSound.Bg);
    }
}
