/*
 * Runs the free-spin rounds of slot 34. It builds a starting display from client reel strips, asks
 * the server for each spin result, turns wilds into WILD1-based pieces and marks feature cells,
 * then steps through a fixed list of coroutine stages. The base class walks StepAction by StepNum,
 * and CheckRunState moves StepNum after each stage, so the array order is the play order.
 * HandleGameRunData rewrites "slot" and adds a "respin" entry, which ShowChangAniBeforGet and
 * CheckReSpin read later.
 */
using System.Collections;


using Common.Net;
using Common.Net.Internal;
using Common.Settings;
using EngineU5;
using EngineU5.NetManagerV2;

public class FreeSpinState_34 : BaseFreeSpinState
{
    public override void SetData(SlotController controller, BaseSlotSetting setting, BaseGameUI gameBase)
    {
        base.SetData(controller, setting, gameBase);
        // The fixed value with key 1009 for this game's ID caps the free-spin rounds. It is read
        // after base.SetData so that _setting is filled.
        SpinLimitRound = (int)CSSettingsV3.SlotFixedBvalue(_setting.ID, 1009);
    }

    protected override void CheckUseFunc()
    {
        // CheckReSpin must stay the final entry, because on ReSpinRun CheckRunState jumps to
        // Length - 1 to land on it.
        StepAction = new IEnumerator[]
        {
            CheckCanRun(),
            StopGetGameRunDataAni(),
            ShowChangAniBeforGet(),
            ShowResult(),
            ShowAllRewardWin(),
            CheckBigWin(),
            ShowChangAniAfterGet(),
            CheckRetriggerFreeSpin(),
            CheckReSpin(),
        };
    }

    protected override void CheckRunState(RunState check)
    {
        switch (check)
        {
            case RunState.StopRun:
            case RunState.SkipRun:
                // With nine stages StepNum becomes 9, which leaves no stage to run and ends the
                // round.
                StepNum = StepAction.Length;
                break;
            case RunState.ReSpinRun:
                StepNum = StepAction.Length - 1;
                break;
            default:
                StepNum += 1;
                break;
        }
    }

    public override IEnumerator GetGameInData()
    {
        Json gameInData = new Json();
        gameInData["reel"] = Json.Parse("[]");
        gameInData["slot"] = Json.Parse("[]");

        for (int i = 1; i <= _rollerType1.RollerColumnNum; i++)
        {
            // Free-spin strips are keyed as 1000 plus the 1-based column, so column 3 uses strip
            // 1003.
            Json reel = (Json)CSSettingsV3.Slot034.WheelClient[1000 + i]["symbol_list"];
            for (int j = 0; j < reel.Count; j++)
            {
                // WILD becomes WILD1 (18) so that HandleClientReelContinuousPic, which is given
                // 18, handles every wild on the strip.
                if ((int)reel[j] == (int)MainState_34.SymbolType.WILD)
                {
                    reel[j] = (int)MainState_34.SymbolType.WILD1;
                }
            }

            gameInData["reel"].AddItem(HandleClientReelContinuousPic(reel, new int[] { 18 }));
            gameInData["slot"].AddItem(RandomEx.GetInt(0, reel.Count));
        }

        GameInData = gameInData;

        yield break;
    }

    public override IEnumerator GetGameRunData()
    {
        Common.Net.Slot34_FgSpinRequest request = new Common.Net.Slot34_FgSpinRequest();

        yield return NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(request);

        Common.Net.CasinoResponse result = request.Result;

        if (result.IsValid)
        {
            GameRunData = result.Data;
        }
        else
        {
            // On failure GameRunData keeps its previous value.
            CSMessage.NetError(request.Method, result.Status, string.Empty);
        }
    }

    protected override void HandleGameRunData()
    {
        var eHasWild = false;
        // Server wilds get the same WILD to WILD1 rewrite. The continuous-picture pass runs only
        // if at least one wild was found.
        for (var i = 0; i < GameRunData["slot"].Count; i++)
        {
            if ((int)GameRunData["slot"][i] == (int)MainState_34.SymbolType.WILD)
            {
                GameRunData["slot"][i] = (int)MainState_34.SymbolType.WILD1;
                eHasWild = true;
            }
        }

        if (eHasWild)
        {
            GameRunData["slot"] = HandleServerReelContinuousPic(GameRunData["slot"], new int[] { (int)MainState_34.SymbolType.WILD1 });
        }

        // Without "hs", no cells are marked and no "respin" key is made, so CheckReSpin returns at
        // once.
        var eFeatureData = GameRunData["hs"];
        if (eFeatureData == null)
        {
            return;
        }

        eFeatureData = eFeatureData["b"][0];
        for (var i = 0; i < eFeatureData.Count; i++)
        {
            int index = (int)eFeatureData[i];
            GameRunData["slot"][index] = (int)MainState_34.SymbolType.SS;
        }

        // "respin" becomes [cell indices, respin count], with the count taken from fixed setting
        // 1300.
        GameRunData["respin"] = new Json();
        GameRunData["respin"][0] = eFeatureData;
        GameRunData["respin"][1] = (int)Common.Settings.CSSettingsV3.Slot034.Fixed[1300].BValue;
    }

    protected override IEnumerator ShowChangAniBeforGet()
    {
        int[] checkIndexUp = { 0, 1, 2, 3, 4 };
        int[] checkIndexDown = { 10, 11, 12, 13, 14 };
        int moveDisScale = 0;
        bool hasMove = false;

        for (int j = 1; j <= 2; j++)
        {
            foreach (var symIndex in j == 1 ? checkIndexUp : checkIndexDown)
            {
                var symId = (int)GameRunData["slot"][symIndex];
                // First-five cells holding WILD2 or WILD3 (19, 20) and last-five cells holding
                // WILD1 or WILD2 (18, 19) start a slide on Roller_34 that is not awaited.
                if ((
                        j == 1 &&
                        symId >= (int)(MainState_34.SymbolType.WILD2) &&
                        symId <= (int)(MainState_34.SymbolType.WILD3)) ||
                    (
                        j == 2 &&
                        symId >= (int)(MainState_34.SymbolType.WILD1) &&
                        symId <= (int)(MainState_34.SymbolType.WILD2)))
                {
                    hasMove = true;
                    CoroutineV2.Single(((Roller_34)(object)_rollerType1).MoveWildAni(j, symIndex, symId)).Start(null);
                    // The shift is 1 or 2, and once it is 2 it is kept. In the top cells WILD3
                    // gives 2. In the bottom cells the expression parses as (symId - 18 == 0) ? 2
                    // : 1, so WILD1 gives 2.
                    if (moveDisScale != 2)
                    {
                        if (j == 1)
                        {
                            moveDisScale = symId - (int)(MainState_34.SymbolType.WILD1);
                        }
                        else
                        {
                            moveDisScale = symId -
                                           (int)(MainState_34.SymbolType.WILD1) == 0 ? 2 : 1;
                        }
                    }
                }
            }
        }

        if (hasMove) SlotController.SlotSoundPool.Play(34136);

        // The wait is 0.5 seconds with no slide and 2.5 seconds when any piece shifts by 2.
        yield return CoroutineV2.WaitTime(moveDisScale + 0.5f).Start(null);

        yield return CheckGetMoneyReturnRunState();
    }

    protected override IEnumerator CheckReSpin()
    {
        Json respinData = GameRunData["respin"];

        if (respinData == null)
        {
            yield break;
        }

        // The three calls are awaited in order: the roller is prepared, the controller runs
        // reSpinTime respins, then the roller is restored.
        yield return CoroutineV2.Single(((Roller_34)(object)_rollerType1).BeforRespin()).Start(null);
        int reSpinTime = (int)respinData[1];
        yield return CoroutineV2.Single(_controller.OnRespin(this, reSpinTime, false)).Start(null);
        yield return CoroutineV2.Single(((Roller_34)(object)_rollerType1).AfterRespin()).Start(null);
    }
}
