/*
 * Background state for free spins. Because it reports FREESPIN as its type, the inherited stop
 * step passes ready-hand data even after a click stop, and OnStop always uses the normal reel
 * stop, never ClickStop.
 */
using System;
using System.Linq;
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
            // 各軸都轉起來了才停 (主輪拿到結果就放行背景輪; 還沒轉起來的軸先設了停輪, 轉起來後就停不下來)
            yield return new WaitUntil(() => Enumerable.Range(1, _rollerType1.RollerColumnNum).All(i => !_rollerType1.GetReelType(i).IsRunAniEndComple));
            // ReadyHandData is cast to string here only for logging.
            DebugEx.Log("FS BG ReadyHandData " + (string)ReadyHandData);
        }
    }
    protected override System.Collections.IEnumerator OnStop(BaseState state, Json results, Json readyHand = null) {
        yield return _rollerType1.Stop(results, readyHand).Single().Start();
    }

}
