/*
 * Runs slot 1's free-spin rounds. It sets the round limit from two fixed setting values and lists
 * the coroutine steps for each spin. It builds a random opening reel display from the client
 * free-spin wheels, asks the server for each spin's result, and plays the background change effect
 * with a short wait.
 */
using System.Collections;
using Common.Net;
using Common.Settings;
using EngineU5.NetManagerV2;
using UnityEngine;

public class FreeSpinState_1 : BaseFreeSpinState
{
    public override void SetData(SlotController controller, BaseSlotSetting setting, BaseGameUI gameBase)
    {
        base.SetData(controller, setting, gameBase);
        // The limit is setting 1002 times (setting 1003 + 1), truncated to int. For example, 10
        // and 2 give 10 * 3 = 30 rounds.
        SpinLimitRound = (int)(CSSettingsV3.SlotFixedBvalue(_setting.ID, 1002) * (CSSettingsV3.SlotFixedBvalue(_setting.ID, 1003) + 1));
    }

    protected override void CheckUseFunc()
    {
        // Calling an iterator method only creates the enumerator, so none of these steps run while
        // this array is built. The retrigger check is placed last, after every win and big-win
        // display.
        StepAction = new IEnumerator[]
        {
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

    public override IEnumerator GetGameInData()
    {
        Json spinData = new Json();

        spinData["reel"] = Json.Parse("[]");
        spinData["slot"] = Json.Parse("[]");
        // Free-spin wheels are keyed 1000 + column, so columns 1 to 5 read entries 1001 to 1005.
        // The main state reads entries 1 to 5 instead.
        for (var i = 1; i <= _rollerType1.RollerColumnNum; i++)
        {
            var rr = (Json)CSSettingsV3.Slot001.WheelClient[1000 + i]["symbol_list"];
            spinData["reel"].AddItem(rr);
            // Each column gets a random starting position bounded by the last index of its symbol
            // strip.
            spinData["slot"].AddItem((Json)RandomEx.GetInt(0, rr.Count - 1));
        }
        GameInData = spinData;
        yield break;
    }

    public override IEnumerator GetGameRunData()
    {
        var request = new Slot1_FgSpinRequest();
        yield return NetManager.SendAsync(request);
        var result = request.Result;
        // On an invalid result GameRunData is left unchanged, and only the error message is
        // raised.
        if (result.IsValid)
        {
            GameRunData = result.Data;
        }
        else
        {
            // 一般來說，Message會直接導致重連，這裡純粹提供不會錯誤的Code範例。
            CSMessage.NetError(request.Method, result.Status);
            yield break;
        }
    }

    public override IEnumerator FreeSpinChangeBg()
    {
        // Plays sound 1131, shows the first child of the background effect, then waits 1.5 seconds
        // so the change can play before the state continues.
        SlotController.SlotSoundPool.Play(1131);
        _controller.GetSlotEffect(SlotController.AniType.BgEffect).GetChild(0).gameObject.SetActive(true);
        yield return CoroutineV2.WaitTime(1.5f).Start();
    }
}
