using System;
using UnityEngine;

/// <summary>
/// @file		FreeSpinBGState_40.cs
/// @brief		Slot040 selected圖示按鈕狀態
/// @date		created:2018/12/20
/// </summary>
public class FreeSpinBGState_40 : BGState_40 {
    public override GameType TypeGame {
        get { return GameType.FREESPIN; }
    }

    protected override System.Collections.IEnumerator CheckCanRun() {
        if (GameRunData == null) {
            ResourceList = null;
            yield return RunState.StopRun;
        } else {
            yield return _rollerType1.Spin().Single().Start();

            yield return new WaitUntil(() => isReelStop);
            isReelStop = false;
            DebugEx.Log("FS BG ReadyHandData " + (string)ReadyHandData);
        }
    }
    protected override System.Collections.IEnumerator OnStop(BaseState state, Json results, Json readyHand = null) {
        yield return _rollerType1.Stop(results, readyHand).Single().Start();
    }

}
