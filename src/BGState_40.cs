/*
 * Runs one background-reel spin as three ordered steps: CheckCanRun, StopGetGameRunDataAni and
 * ShowResult. CheckCanRun starts the spin, then waits until isReelStop is set from outside this
 * class, and clears it again. The stop step chooses between a quick stop and a normal stop with
 * ready-hand data. ShowResult plays the free-spin sound or the no-reward wait, then clears the
 * symbol animations.
 */
using System;
using UnityEngine;

/// <summary>
/// @file		BGState_40.cs
/// @brief		Slot040 selected圖示按鈕狀態
/// @date		created:2018/12/20
/// </summary>
public class BGState_40 : BaseMainState {
    /// <summary>
    /// reelStateType1
    /// </summary>
    public BaseState parentState;
    public BaseGameUI parentRoller;
    public bool isReelStop;

    /// <summary>
    /// BG_Gold matches symbol type 18, which the background roller paints on gold columns.
    /// </summary>
    public enum SymbolType {
		BG_Gold = 18,
        BG_None = 19
	}

    protected override void CheckUseFunc() {
        StepAction = new System.Collections.IEnumerator[]{
            CheckCanRun(),
            StopGetGameRunDataAni(),
            ShowResult()
        };
    }

    protected override System.Collections.IEnumerator CheckCanRun() {
        // Without run data, ResourceList is cleared and RunState.StopRun is yielded instead of
        // spinning.
        if (GameRunData == null) {
            ResourceList = null;
            yield return RunState.StopRun;
        } else {
            yield return _rollerType1.Spin().Single().Start();

            yield return new WaitUntil(() => isReelStop);
            // Reset so that the next spin waits for a fresh stop signal.
            isReelStop = false;
        }
    }
    protected override System.Collections.IEnumerator StopGetGameRunDataAni() {
		Json slotData = GameRunData["gs"];
		// Ready-hand data is passed on only when the stop is not a click stop, or when in free
		// spin, and only if it is non-empty. A click stop outside free spin drops it.
		if (!_controller.IsClickStop || TypeGame == GameType.FREESPIN) {
			if (ReadyHandData.Count != 0) {
				yield return OnStop(this, slotData, ReadyHandData).Single().Start();
			}
			else {
				yield return OnStop(this, slotData).Single().Start();
			}
		} else {
			yield return OnStop(this, slotData).Single().Start();
		}
    }

    protected virtual System.Collections.IEnumerator OnStop(BaseState state, Json results, Json readyHand = null) {
        // A click stop or Turbo auto mode ends with ClickStop, which ignores readyHand.
        if (_controller.IsClickStop || _controller.IsAutoMode == AutoMode.Turbo) {
            yield return _rollerType1.ClickStop(results).Single().Start();
        }
        else {
            yield return _rollerType1.Stop(results, readyHand).Single().Start();
        }
    }

    public override System.Collections.IEnumerator Run() {
        if (!RollerBase.gameObject.activeSelf) yield return UIManager.Instance.Show(RollerBase).Single().Start();
        yield return RunUI().Single().Start();
    }

    protected override System.Collections.IEnumerator ShowResult() {
        if (_setting.IsHaveFreeSpin && CheckGetFreeSpinData()) {
            int soundId = SlotCommonData.GetSoundStartId(_setting.ID, SlotDefaultSound.OnFreeSpin);
            SlotController.SlotSoundPool.Play(soundId);
            yield return CoroutineV2.WaitTime(2f).Start();
            SlotController.SlotSoundPool.Stop(soundId);
        }
        else {
            yield return RollerBase.NoRewardResultWait().Single().Start();
        }

        RollerBase.RemoveAllSymBolAni();
    }

    public void SetReadyHandData(Json readyData) {
        ReadyHandData = readyData;
    }
}
