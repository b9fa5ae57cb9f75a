/*
 * Runs one spin of a slot game as a fixed chain of coroutine steps that all read one server
 * response, GameRunData. GetGameInData builds a starting reel layout from client wheel settings,
 * and GetGameRunData sends the spin request with the total bet and stores the reply. CheckUseFunc
 * sets the step order, and each step checks keys such as line, combin, scatter, free, bonus, big
 * and jp to decide whether to play its animations and sounds and add winnings. CheckCanRun must
 * come first because it resets the per-spin win and resource lists and yields RunState.StopRun
 * when no data arrived.
 */
using System.Collections;
using Common.Audio;
using Common.Net;
using Common.Net.Internal;
using Common.Settings;
using Engine.Resource;
using EngineU5.NetManagerV2;
using UnityEngine;

public class MainState_17 : BaseMainState
{
    /// <summary>
    /// Numbering starts at 1 and rises by one in declaration order, so SCATTER is 2, Num_9 is 17
    /// and MONEY_13 is 30.
    /// </summary>
    public enum SymbolType
    {
        JACKPOT = 1,
        SCATTER,
        BIG,
        BONUS,
        FREE,
        WILD,
        SA,
        SB,
        SC,
        SD,
        SE,
        A,
        K,
        Q,
        J,
        Num_10,
        Num_9,
        MONEY_1,
        MONEY_2,
        MONEY_3,
        MONEY_4,
        MONEY_5,
        MONEY_6,
        MONEY_7,
        MONEY_8,
        MONEY_9,
        MONEY_10,
        MONEY_11,
        MONEY_12,
        MONEY_13
    }

    /// <summary>
    /// Casts the base roller on each access, so it throws if _rollerType1 is not a Roller_17;
    /// CombinWin, CallManEffect, CallTranAni and ShowCurHat are reached only through this cast.
    /// </summary>
    protected Roller_17 _Roller
    {
        get
        {
            return (Roller_17) _rollerType1;
        }
    }

    protected override void CheckUseFunc()
    {
        // Each shown step is an iterator method, so calling it here only creates the enumerator
        // and reads nothing from GameRunData until the base class iterates it; the array order is
        // the run order, so jackpot handling comes before line, combin and scatter payouts, and
        // bonus before big.
        StepAction = new[]
                     {
                         CheckCanRun(),
                         StopGetGameRunDataAni(),
                         ShowChangAniBeforGet(),
                         ShowResult(),
                         CheckJp(),
                         ShowAllRewardWin(),
                         CheckBigWin(),
                         ShowChangAniAfterGet(),
                         CheckFreeSpin(),
                         CheckBonus(),
                         CheckBig(),
                         CheckGetResoure(),
                     };
    }

    public override IEnumerator GetGameInData()
    {
        var data = new Json();
        data["reel"] = Json.Parse("[]");
        data["slot"] = Json.Parse("[]");

        // Column settings are keyed from 1, so the loop runs 1..RollerColumnNum; each column adds
        // its symbol strip to reel and one random stop index into slot at the same position.
        for (int i = 1; i <= _rollerType1.RollerColumnNum; i++)
        {
            var symbol_list = (Json)CSSettingsV3.Slot017.WheelClient[i]["symbol_list"];
            data["reel"].AddItem(symbol_list);
            data["slot"].AddItem((Json)RandomEx.GetInt(0, symbol_list.Count));
        }

        GameInData = data;

        // Completes on the first step; it is a coroutine only to fit the base signature.
        yield break;
    }

    public override IEnumerator GetGameRunData()
    {
        var request = new Slot17_SpinRequest(CommonData.GetTotalBet(_setting.ID));

        // The request's Result is read only after the send coroutine has finished.
        yield return NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(request);

        var response = request.Result;

        // On an invalid response an error is shown with the method and status, and GameRunData is
        // not assigned here.
        if (response.IsValid)
        {
            GameRunData = response.Data;
        }
        else
        {
            CSMessage.NetError(request.Method, response.Status, string.Empty);
        }
    }

    protected override IEnumerator CheckCanRun()
    {
        // Reset before the null check, so a stopped spin also reports a win of 0.
        OneSpinWinMoney = 0;

        if (GameRunData == null)
        {
            // Cleared so later steps cannot pick up the previous spin's resource items.
            ResourceList = null;
            ExResourceList = null;

            yield return RunState.StopRun;
            yield break;
        }

        // Makes ext_get an empty array when absent, so the parse below gets an array instead of
        // null.
        if (GameRunData["ext_get"] == null)
            GameRunData["ext_get"] = Json.Parse("[]");

        ResourceManager.AddResourceItemsFromServer(GameRunData["pay"]);

        ResourceList = ResourceManager.GetResoureItemsFromServer(GameRunData["get"]);
        ExResourceList = ResourceManager.GetResoureItemsFromServer(GameRunData["ext_get"]);

        // The hat value from the response is shown and the controller's spin is awaited before the
        // ready-hand symbols are searched at the server's slot positions.
        yield return CoroutineV2.Single(_Roller.ShowCurHat((int)GameRunData["hat"])).Start();
        yield return CoroutineV2.Single(_controller.OnSpin(this)).Start();

        ReadyHandData = CommonData.FindSymbolOnRoller(RollerBase.RollerData, GameRunData["slot"], _rollerType1.ReadyHandSymbolType);
        ReadyHandData = FindReadyHandReel(ReadyHandData);
    }

    protected override IEnumerator ShowResult()
    {
        // Jackpot data appears in both conditions, so with free spins enabled a jackpot plays the
        // free-spin sound, not the bonus one; with neither match, only a 0.5 s pause. Symbol
        // animations are removed in every case.
        if (_setting.IsHaveFreeSpin && (CheckGetFreeSpinData() || GameRunData["jp"] != null))
        {
            int freeSpinSoundId = SlotCommonData.GetSoundStartId(_setting.ID, SlotDefaultSound.OnFreeSpin);
            SlotController.SlotSoundPool.Play(freeSpinSoundId);

            yield return CoroutineV2.WaitTime(2f).Start();

            SlotController.SlotSoundPool.Stop(freeSpinSoundId);
        }
        else if (_setting.IsHaveBonusGame && (GameRunData["bonus"] != null || GameRunData["jp"] != null || GameRunData["big"] != null))
        {
            int bonusSoundId = SlotCommonData.GetSoundStartId(_setting.ID, SlotDefaultSound.OnBonus);
            SlotController.SlotSoundPool.Play(bonusSoundId);

            yield return CoroutineV2.WaitTime(2f).Start();

            SlotController.SlotSoundPool.Stop(bonusSoundId);
        }
        else
        {
            yield return CoroutineV2.WaitTime(0.5f).Start();
        }
        RollerBase.RemoveAllSymBolAni();
    }

    /// <summary>
    /// Returns true on the first reward key found and false only when none of the eight checks
    /// match.
    /// </summary>
    protected override bool CheckGetMoney()
    {
        if (GameRunData["line"] != null) return true;
        if (GameRunData["combin"] != null) return true;
        if (GameRunData["way"] != null) return true;
        if (GameRunData["scatter"] != null) return true;
        if (CheckGetFreeSpinData()) return true;
        if (GameRunData["bonus"] != null) return true;
        if (GameRunData["big"] != null) return true;
        if (GameRunData["jp"] != null) return true;
        return false;
    }

    /// <summary>
    /// Only in manual mode; the replay loop is started without being awaited and is owned by this
    /// object.
    /// </summary>
    protected override void CheckNoAutoToRewardWin()
    {
        if (_controller.IsAutoMode != ControllerMode.OFF)
            return;

        if (GameRunData["line"] != null || GameRunData["combin"] != null || GameRunData["scatter"] != null)
        {
            CoroutineV2.Single(ShowLineCombinScatterCWin(GameRunData["line"], GameRunData["combin"], GameRunData["scatter"], true)).Start(this);
        }
    }

    /// <summary>
    /// Never ends by itself: after one pass it starts itself again with delay false, so the delay
    /// happens only once and the line, combin and scatter animations repeat until the owner stops
    /// the coroutine.
    /// </summary>
    private IEnumerator ShowLineCombinScatterCWin(Json lineData, Json CombinData, Json scatterData, bool delay = false)
    {
        if (delay)
        {
            yield return CoroutineV2.Single(RollerBase.NoAutoRewardWinDelay()).Start();
        }

        RollerBase.RollerMask.SetActive(true);

        if (lineData != null)
        {
            yield return CoroutineV2.Single(RollerBase.LineWin(lineData)).Start();
        }

        if (CombinData != null)
        {
            yield return CoroutineV2.Single(_Roller.CombinWin(CombinData)).Start();
        }

        if (scatterData != null)
        {
            yield return CoroutineV2.Single(RollerBase.ScatterWin(scatterData)).Start();
        }

        yield return CoroutineV2.Single(ShowLineCombinScatterCWin(lineData, CombinData, scatterData)).Start();
    }

    /// <summary>
    /// Line rows carry their amount at index 2 and scatter rows at index 1, and each is summed;
    /// combin is a single entry with its amount at index 1, wrapped in an array for AllCombinWin.
    /// Example: line rows paying 5 and 10 add 15 before any combin or scatter money.
    /// </summary>
    protected override IEnumerator ShowAllRewardWin()
    {
        var data = GameRunData["line"];
        double money = 0;
        if (data != null)
        {
            RollerBase.RollerMask.SetActive(true);
            foreach (var row in data)
            {
                money += (double)row.Value[2];
            }
            JoinWinMoney(money);
            SlotController.SlotSoundPool.Play(SlotCommonData.GetSoundStartId(_setting.ID, SlotDefaultSound.AllLineWin));
            
            // The effect is set to 2 before the all-line animation and 1 after, only when the win
            // reaches the threshold below.
            if (CheckALWShowMan(money))
                CoroutineV2.Single(_Roller.CallManEffect(2));

            yield return CoroutineV2.Single(RollerBase.AllLineWin(data, money)).Start();

            if (CheckALWShowMan(money))
                CoroutineV2.Single(_Roller.CallManEffect(1));
        }
        data = GameRunData["combin"];
        money = 0;
        if (data != null)
        {
            money = (double)data[1];
            RollerBase.RollerMask.SetActive(true);
            JoinWinMoney((double)data[1]);
            SlotController.SlotSoundPool.Play(SlotCommonData.GetSoundStartId(_setting.ID, SlotDefaultSound.AllLineWin));

            Json combinData = Json.Parse("[]");
            combinData.AddItem(data);
            yield return CoroutineV2.Single(_Roller.AllCombinWin(combinData, money)).Start();
        }
        data = GameRunData["scatter"];
        money = 0;
        if (data != null)
        {
            RollerBase.RollerMask.SetActive(true);
            foreach (var row in data)
            {
                money += (double)row.Value[1];
            }
            JoinWinMoney(money);
            SlotController.SlotSoundPool.Play(SlotCommonData.GetSoundStartId(_setting.ID, SlotDefaultSound.AllLineWin));
            yield return CoroutineV2.Single(RollerBase.AllScatterWin(data, money)).Start();
        }
        yield break;
    }

    /// <summary>
    /// A win equal to the threshold still counts. Example: bet 100 and a setting of 10 give 1000,
    /// so 1000 returns true and 999 false.
    /// </summary>
    private bool CheckALWShowMan(double money)
    {
        if (CommonData.GetTotalBet(_setting.ID) * CheckALWShowNum() > money)
            return false;
        return true;
    }

    private int CheckALWShowNum()
    {
        // The setting value is truncated to an int by the cast.
        return (int) (CSSettingsV3.SlotFixedBvalue(_setting.ID, 1311));
    }

    /// <summary>
    /// freeData[0] holds the positions to animate and freeData[1] the spin count, which is both
    /// formatted into the transition text and passed to OnFreeSpin; the transition is started
    /// unawaited so it plays during OnFreeSpin.
    /// </summary>
    protected override IEnumerator CheckFreeSpin()
    {
        var freeData = GameRunData["free"];

        if (false == CheckGetFreeSpinData())
            yield break;

        CoroutineV2.Single(_Roller.CallManEffect(2)).Start();

        RollerBase.RollerMask.SetActive(true);
        RollerBase.ShowSymBolAni(freeData[0]);
        SlotController.SlotSoundPool.Play(17132);
        yield return CoroutineV2.WaitTime(2f).Start();

        yield return CoroutineV2.Single(BeforFreeSpinAni()).Start();
        CSAudio.StopMusic();
        CoroutineV2.Single(_Roller.CallTranAni(true, string.Format(CSSettingsV3.String.Get(22238), (int)freeData[1]), 3f)).Start();
        yield return CoroutineV2.Single(_controller.OnFreeSpin((int)freeData[1], string.Empty)).Start();

        RollerBase.RemoveAllSymBolAni();
        CoroutineV2.Single(_Roller.CallManEffect(1)).Start();
    }

    protected override IEnumerator ShowChangAniAfterGet()
    {
        // Yields a RunState value rather than a coroutine, letting the runner branch on it.
        yield return CheckGetFreeOrBonusOrBigRunState();
    }

    /// <summary>
    /// Free, bonus or big outrank respin; with none of them or respin the result is SkipRun.
    /// </summary>
    protected RunState CheckGetFreeOrBonusOrBigRunState()
    {
        if (CheckGetFreeOrBonusOrBig())
            return RunState.None;

        if (GameRunData["respin"] != null)
            return RunState.ReSpinRun;

        return RunState.SkipRun;
    }

    protected bool CheckGetFreeOrBonusOrBig()
    {
        // A free entry whose count at index 1 is 0 or less does not count.
        if (GameRunData["free"] != null && (int)GameRunData["free"][1] > 0) return true;
        if (GameRunData["bonus"] != null) return true;
        if (GameRunData["big"] != null) return true;
        return false;
    }

    protected override IEnumerator CheckBonus()
    {
        var bonusData = GameRunData["bonus"];

        // Missing or empty bonus data skips the step.
        if (bonusData == null || bonusData.Count == 0)
            yield break;

        RollerBase.RollerMask.SetActive(true);
        SlotController.SlotSoundPool.Play(17132);
        RollerBase.ShowSymBolAni(bonusData[0]);
        CoroutineV2.Single(_Roller.CallManEffect(2)).Start();
        yield return CoroutineV2.WaitTime(2f).Start();

        CoroutineV2.Single(_Roller.CallTranAni(
                            true,
                            string.Format(CSSettingsV3.String.Get(22013), CSSettingsV3.SlotFixedBvalue(17, 1092)),
                            3f
                           )).Start();
        // The fixed 3 s wait matches the 3f transition length, so the bonus game starts after the
        // transition; it receives mode 2, the bonus data and the roller.
        yield return CoroutineV2.WaitTime(3f).Start();

        yield return CoroutineV2.Single(_controller.OnBonusGame(new object[] { 2, bonusData, _Roller }, SlotDefaultSound.BonusBg, null)).Start();

        RollerBase.RemoveAllSymBolAni();
        CoroutineV2.Single(_Roller.CallManEffect(1)).Start();
    }

    /// <summary>
    /// Same flow as CheckBonus with mode 3, its own message setting and the ExBg1 background sound.
    /// </summary>
    protected IEnumerator CheckBig()
    {
        var bigData = GameRunData["big"];

        if (bigData == null || bigData.Count == 0)
            yield break;

        RollerBase.RollerMask.SetActive(true);
        SlotController.SlotSoundPool.Play(17132);
        RollerBase.ShowSymBolAni(bigData[0]);
        CoroutineV2.Single(_Roller.CallManEffect(2)).Start();
        yield return CoroutineV2.WaitTime(2f).Start();

        CoroutineV2.Single(_Roller.CallTranAni(
                            true,
                            string.Format(CSSettingsV3.String.Get(22013), CSSettingsV3.SlotFixedBvalue(17, 1093)),
                            3f
                           )).Start();
        yield return CoroutineV2.WaitTime(3f).Start();

        yield return CoroutineV2.Single(_controller.OnBonusGame(new object[] { 3, bigData, _Roller }, SlotDefaultSound.ExBg1, null)).Start();

        RollerBase.RemoveAllSymBolAni();
        CoroutineV2.Single(_Roller.CallManEffect(1)).Start();
    }

    protected override IEnumerator CheckJp()
    {
        var jpData = GameRunData["jp"];

        if (jpData == null)
            yield break;

        RollerBase.RollerMask.SetActive(true);
        RollerBase.ShowSymBolAni(jpData[0]);
        SlotController.SlotSoundPool.Play(17143);
        yield return CoroutineV2.WaitTime(2f).Start();

        // jpData[1] is passed as an int and jpData[2] as the amount; the amount joins the win only
        // after OnJackpot finishes.
        yield return CoroutineV2.Single(_controller.OnJackpot((int)jpData[1], (double)jpData[2], this)).Start();

        JoinWinMoney((double)jpData[2]);
        RollerBase.RemoveAllSymBolAni();
    }
}
