/*
 * Runs the free-game round of slot 12. GetGameInData builds a random opening board from the client
 * wheel settings keyed 1001 and up, and GetGameRunData asks the server for each spin result and
 * stores it in GameRunData. StepAction lists the coroutines used after a spin. ShowResult plays
 * the roller's win effect before the base display, and CheckRetriggerFreeSpin reads
 * GameRunData["free"] to animate the trigger symbols and add spins. Hiding the free-spin info
 * panel schedules a delayed sound and overlay.
 */
using System.Collections;
using Common;
using Common.Net;
using Common.Net.Internal;
using Common.Settings;
using EngineU5.NetManagerV2;
using UnityEngine;

public class FreeSpinState_12 : BaseFreeSpinState
{
    public override void SetData(SlotController controller, BaseSlotSetting setting, BaseGameUI gameBase)
    {
        base.SetData(controller, setting, gameBase);
        // The limit comes from a fixed per-slot setting looked up by this slot's ID and key 1008.
        SpinLimitRound = (int) CSSettingsV3.SlotFixedBvalue(_setting.ID, 1008);
    }

    protected override void CheckUseFunc()
    {
        // Calling these iterator methods only creates the coroutine objects. Their bodies,
        // including the reads of GameRunData in ShowResult and CheckRetriggerFreeSpin, run only
        // when the coroutines are enumerated.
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
        var data = new Json();
        data["reel"] = Json.Parse("[]");
        data["slot"] = Json.Parse("[]");
        // Free-game wheels use keys 1000 + column, so column 1 reads wheel 1001. "reel" holds each
        // column's symbol list and "slot" holds a random start index into that list.
        for (var i = 1; i <= _rollerType1.RollerColumnNum; i++)
        {
            var datas = (Json) CSSettingsV3.Slot012.WheelClient[1000 + i]["symbol_list"];
            data["reel"].AddItem(datas);
            data["slot"].AddItem((Json) RandomEx.GetInt(0, datas.Count - 1));
        }

        GameInData = data;
        // Nothing is awaited, so the board is ready after the first step.
        yield break;
    }

    // 送出轉輪請求
    public override IEnumerator GetGameRunData()
    {
        // 送出請求
        var request = new Slot12_FgSpinRequest();
        yield return NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(request);
        var result = request.Result;
        // 判斷是否成功
        if (result.IsValid)
        {
            // 是否 獲得結果
            GameRunData = result.Data;
        }
        else
        {
            // On failure GameRunData is not assigned, so it keeps whatever value it held before.
            CSMessage.NetError(request.Method, result.Status, string.Empty);
        }
    }

    protected override IEnumerator ShowResult()
    {
        if (((Roller_12) RollerBase).WinMoney > 0)
        {
            // WinFun runs on its own and is not awaited. The 0.6 s wait gives it a head start
            // before the base result display.
            CoroutineV2.Single(((Roller_12) RollerBase).WinFun()).Start();
            yield return CoroutineV2.WaitTime(0.6f).Start();
        }
        
        yield return base.ShowResult();
    }

    protected override IEnumerator CheckRetriggerFreeSpin()
    {
        // 如果有 送 free game
        var freeData = GameRunData["free"];
        // freeData is read before this check, but it is only used when the check passes. Index 0
        // holds the symbols to animate and index 1 the spin count.
        if (!CheckGetFreeSpinData()) yield break;
        
        // 可重新觸發Free game (盤面＋免費次數)[有動畫時間軸]
        SlotController.SlotSoundPool.Play(12141);
        RollerBase.RollerMask.SetActive(true);
        RollerBase.ShowSymBolAni(freeData[0]);
        yield return CoroutineV2.WaitTime(2f).Start();
        // Blocks until the controller finishes the retrigger, which receives the spin count cast
        // to int.
        yield return CoroutineV2.Single(_controller.OnRetriggerFreeGame((int) freeData[1], null)).Start();
    }

    // 免費轉盤時畫面左上角新增資訊強調動畫
    public override void FreeSpinInfoChangeShow(bool show)
    {
        // Only a hide request does anything, and show == true is ignored.
        if (!show)
        {
            CoroutineV2.Single(showChange()).Start();
        }
    }

    IEnumerator showChange()
    {
        yield return CoroutineV2.WaitTime(2f).Start();
        CoroutineV2.Single(((Roller_12) RollerBase).PlaySound(2f, 12134)).Start();
        // Turns on the first child of slot effect 5 after the 2 s delay, while the sound coroutine
        // runs without being awaited.
        _controller.GetSlotEffect(5).GetChild(0).gameObject.SetActive(true);
    }
}
