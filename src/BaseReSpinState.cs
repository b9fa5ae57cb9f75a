/*
 * Respin variant of the main state. It reports GameType.RESPIN, so GameRunData uses the respin
 * slot of the shared common data, and it remaps RunState jumps for a respin step list.
 */
using Engine.UI;
using System.Runtime.CompilerServices;
using UnityEngine;

public abstract class BaseReSpinState : BaseFreeSpinState
{
    // Methods
    protected BaseReSpinState()
    {
    }

    /// <summary>
    /// Unlike the main state, SkipRun ends the run instead of running the last step, and ReSpinRun
    /// goes to the second-from-last step.
    /// </summary>
    protected override void CheckRunState(BaseMainState.RunState check)
    {
        switch (check)
        {
            case BaseMainState.RunState.StopRun:
                this.StepNum = this.StepAction.Length;
                break;

            case BaseMainState.RunState.SkipRun:
                this.StepNum = this.StepAction.Length;
                break;

            case BaseMainState.RunState.ReSpinRun:
                this.StepNum = this.StepAction.Length - 2;
                break;

            case BaseMainState.RunState.None:
                this.StepNum++;
                break;
        }
    }

    // Properties
    public override GameType TypeGame
    {
        get
        {
            return GameType.RESPIN;
        }
    }
}
