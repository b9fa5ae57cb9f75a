using System;
using UnityEngine;

/// <summary>
/// @file		FreeSpinBGState_28.cs
/// @brief		Slot028 免費遊戲的背景輪 (金輪) 狀態
/// </summary>
public class FreeSpinBGState_28 : BGState_28 {
    public override GameType TypeGame {
        get { return GameType.FREESPIN; }
    }

    protected override System.Collections.IEnumerator CheckCanRun() {
        if (GameRunData == null) {
            ResourceList = null;
            yield return RunState.StopRun;
        } else {
            yield return _rollerType1.Spin().Single().Start();

            // 主輪停了才停 (主輪可能比背景輪先設好), 用過就清掉
            yield return new WaitUntil(() => isReelStop);
            isReelStop = false;
            DebugEx.Log("FS BG ReadyHandData " + (string)ReadyHandData);
        }
    }
    protected override System.Collections.IEnumerator OnStop(BaseState state, Json results, Json readyHand = null) {
        yield return _rollerType1.Stop(results, readyHand).Single().Start();
    }

}
