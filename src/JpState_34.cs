/*
 * Plays one jackpot cell of slot 34 as a bonus state without a server request. JpRoller_34 spins a
 * strip chosen by FormId, and the result is built from the respin round's "hs.m" entry at Index.
 * ReSpinState, FormId and Index must be set before GetGameRunData runs. After the stop and a
 * one-second pause, a non-zero symbol index hands the win to the controller's jackpot flow.
 */
using System;
using System.Collections;
using Common;
using EngineU5;
using HeavyDutyInspector;
using DG.Tweening;
using Common.Net;
using UnityEngine;

public class JpState_34 : BaseMainState
{
    public override GameType TypeGame => GameType.BONUS;
    public ReSpinState_34 ReSpinState { get; set; }
    public int FormId { get; set; }
    public int Index { get; set; }
    public Vector3 ReelXY { get; set; }

    protected override void CheckUseFunc()
    {
        StepAction = new IEnumerator[]
        {
            CheckCanRun(),
            StopGetGameRunDataAni(),
            ShowResult(),
            CheckJp()
        };
    }

    protected override IEnumerator CheckCanRun()
    {
        if (GameRunData == null)
        {
            ResourceList = null;
            yield return RunState.StopRun;
        }
        else
        {
            yield return CoroutineV2.Single(RollerBase.Spin()).Start(null);
            // The stop is requested only after the roller's minimum run time has passed.
            yield return CoroutineV2.WaitTime(RollerBase.CanStopRunTime).Start(null);
        }
    }

    protected override IEnumerator StopGetGameRunDataAni()
    {
        yield return CoroutineV2.Single(RollerBase.Stop(GameRunData["slot"], null)).Start(null);
    }

    public override IEnumerator GetGameInData()
    {
        Json gameInData = new Json();
        gameInData["reel"] = Json.Parse("[]");
        gameInData["slot"] = Json.Parse("[]");

        // The form strip is keyed as 3000 plus FormId, and every column shares it.
        Json reel = Common.Settings.CSSettingsV3.Slot034.WheelClient[3000 + FormId].SymbolList;
        for (int i = 1; i <= _rollerType1.RollerColumnNum; i++)
        {
            gameInData["reel"].AddItem(reel);
            gameInData["slot"].AddItem(RandomEx.GetInt(0, reel.Count));
        }

        GameInData = gameInData;

        yield break;
    }

    public override IEnumerator GetGameRunData()
    {
        GameRunData = new Json();

        var eTotalWin = (double)CommonData.GameRunData(ReSpinState.CreateType)["hs"]["m"][Index][1];
        // Each "hs.m"[Index] entry holds [symbol index, win]. Indices up to 2 become 13 plus the
        // index and higher ones become 12 plus it, so 1 gives 14 and 4 gives 16.
        int eSymIndex = (int)CommonData.GameRunData(ReSpinState.CreateType)["hs"]["m"][Index][0];
        if (eSymIndex <= 2)
        {
          GameRunData["slot"] = Json.Parse(
                          "[" + (eSymIndex + 13) + "]");  
        }
        else
        {
            GameRunData["slot"] = Json.Parse(
                "[" + (eSymIndex + 13 - 1) + "]");
        }

        // A symbol index of 0 leaves out "jp", so CheckJp returns at once. Otherwise "jp" is [[0],
        // symbol index, win].
        if (eSymIndex != 0)
        {
            GameRunData["jp"] = Json.Parse("[[" + 0 + "],0,0]");
            GameRunData["jp"][1] = eSymIndex;
            GameRunData["jp"][2] = eTotalWin;
        }

        yield break;
    }

    protected override IEnumerator ShowResult()
    {
         JpRoller_34 roller = (JpRoller_34)RollerBase;
             
        // RunAni is not awaited, so the pause comes only from the fixed one-second wait.
        CoroutineV2.Single(roller.RunAni()).Start(null);

        yield return CoroutineV2.WaitTime(1f).Start(null);
        yield break;
    }

    protected override IEnumerator CheckJp()
    {
        Json jpData = GameRunData["jp"];

        if (jpData == null)
        {
            yield break;
        }
        
        yield return CoroutineV2.Single(_controller.OnJackpot((int)jpData[1], (double)jpData[2], this)).Start(null);
    }
}
