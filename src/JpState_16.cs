/*
 * Drives a five-column jackpot bonus round whose outcome is generated on the client rather than
 * fetched. GetGameInData builds the opening reels, and GetGameRunData builds the stop positions
 * plus either a "jp" or a "respin" entry from the linked ReSpinState. The steps listed in
 * CheckUseFunc then spin and stop the reels, play the roller animation, and act on whichever of
 * those two entries exists.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Common;

public class JpState_16 : BaseMainState
{
    public JpState_16()
    {
    }

    public override GameType TypeGame
    {
        get { return GameType.BONUS; }
    }

    public enum SymbolType
    {
        JP1 = 1,
        JP2,
        JP3,
        JP5,
        RE,
    }

    /// <summary>
    /// Must be assigned before GetGameRunData runs, because that method reads JpRollerData from it
    /// without a null check.
    /// </summary>
    public ReSpinState_16 ReSpinState
    {
        get;
        set;
    }

    protected override void CheckUseFunc()
    {
        // Steps run in this order; CheckJp and CheckRetriggerReSpin each end at once when their
        // entry is absent, so only one of them acts per run.
        StepAction = new IEnumerator[]{
            CheckCanRun(),
            StopGetGameRunDataAni(),
            ShowResult(),
            CheckJp(),
            CheckRetriggerReSpin()
        };
    }

    protected override IEnumerator CheckCanRun()
    {
        if (GameRunData == null)
        {
            // With no run data the resource list is cleared and the run stops before any spin.
            ResourceList = null;
            yield return RunState.StopRun;
        }
        else
        {
            yield return CoroutineV2.Single(RollerBase.Spin()).Start(null);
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

        Json r1 = Json.Parse("[]");
        // One shuffled list of values 1 to 5 is shared by every column, so all reels show the same
        // strip.
        int[] vs = RandomEx.GetMultiNoRepeat(5, new int[]{1, 2, 3, 4, 5});
        for (int i = 0; i < vs.Length; i++)
        {
            r1.AddItem(vs[i]);
        }
        for (int i = 1; i <= _rollerType1.RollerColumnNum; i++)
        {
            gameInData["reel"].AddItem(r1);
            gameInData["slot"].AddItem(RandomEx.GetInt(0, r1.Count - 1));
        }
        GameInData = gameInData;
        yield break;
    }

    public override IEnumerator GetGameRunData()
    {
        GameRunData = new Json();
        GameRunData["slot"] = Json.Parse("[0,0,0,0,0]");

        int[] vs = RandomEx.GetMultiNoRepeat(5, new int[]{1, 2, 3, 4, 5});
        int syb = 0;
        // An array JpRollerData means a jackpot was won; its first value picks the middle symbol,
        // with 5 remapped to 4, and without a jackpot the middle symbol is 5.
        if (this.ReSpinState.JpRollerData.IsArray)
        {
            syb = (int)this.ReSpinState.JpRollerData[0];
            syb = syb == 5 ? 4 : syb;
        }
        else
        {
            syb = 5;
        }

        int sy1 = vs[2];
        // Puts syb in the middle column and swaps the old middle value into the column that held
        // syb, e.g. vs [3,1,4,5,2] with syb 5 gives slot [3,1,5,4,2].
        GameRunData["slot"][2] = vs[2] = syb;
        for (int i = 0; i < 5; i++)
        {
            if (i != 2)
            {
                GameRunData["slot"][i] = vs[i] == syb ? sy1 : vs[i];
            }
        }

        if (this.ReSpinState.JpRollerData.IsArray)
        {
            // Layout is [[column 2 to highlight], jackpot type, amount], which CheckJp reads as
            // int and double.
            GameRunData["jp"] = Json.Parse("[[" + 2 + "],0,0]");
            GameRunData["jp"][1] = this.ReSpinState.JpRollerData[0];
            GameRunData["jp"][2] = this.ReSpinState.JpRollerData[1];
        }
        else
        {
            // Layout is [[column 2 to highlight], 3]; only the first element is read here.
            GameRunData["respin"] = Json.Parse("[[" + 2 + "],3]");
        }
        yield break;
    }

    protected override IEnumerator ShowResult()
    {
        JpRoller_16 roller = (JpRoller_16)RollerBase;
        // The roller animation is started but not awaited; the fixed one-second wait paces the
        // next step.
        CoroutineV2.Single(roller.RunAni()).Start(null);
        yield return CoroutineV2.WaitTime(1f).Start(null);
    }

    protected override IEnumerator CheckJp()
    {
        Json jpData = GameRunData["jp"];
        if (jpData == null)
        {
            yield break;
        }
        RollerBase.ShowSymBolAni(jpData[0]);
        yield return CoroutineV2.WaitTime(2f).Start(null);
        yield return CoroutineV2.Single(_controller.OnJackpot((int)jpData[1], (double)jpData[2], this)).Start(null);
    }

    protected override IEnumerator CheckRetriggerReSpin()
    {
        Json respinData = GameRunData["respin"];
        if (respinData == null)
        {
            yield break;
        }
        RollerBase.ShowSymBolAni(respinData[0]);
        yield return CoroutineV2.WaitTime(2f).Start(null);
    }
}
