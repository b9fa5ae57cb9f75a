/*
 * Runs the base-game round of slot 12 using the same step pattern as the free game. GetInData
 * builds a random board from wheels keyed 1 to N. GetGameRunData sends a spin request carrying the
 * slot's total bet and keeps the reply in GameRunData. After a spin, CheckFreeSpin animates the
 * trigger symbols, switches the audio, enables two overlays and waits for the controller to enter
 * the free game, then clears the symbol animations. SymbolType gives the integer ids 1 to 14 used
 * for the symbols.
 */
using System;
using System.Collections;
using Common;
using Common.Audio;
using Common.Net;
using Common.Net.Internal;
using Common.Settings;
using EngineU5.NetManagerV2;
using UnityEngine;

public class MainState_12 : BaseMainState
{
    public enum SymbolType
    {
        JackPot = 1,
        Free = 2,
        Wild = 3,
        SA = 4,
        SB = 5,
        SC = 6,
        SD = 7,
        SE = 8,
        A = 9,
        K = 10,
        Q = 11,
        J = 12,
        Num10 = 13,
        Num9 = 14,
    }

    protected override void CheckUseFunc()
    {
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
            CheckFreeSpin(),
            CheckGetResoure()
        };
    }

    public override IEnumerator GetGameInData()
    {
        var data = new Json();
        data["reel"] = Json.Parse("[]");
        data["slot"] = Json.Parse("[]");
        for (var i = 1; i <= _rollerType1.RollerColumnNum; i++)
        {
            // Base-game wheels use key i directly, unlike the free game's 1000 + i.
            var datas = (Json) CSSettingsV3.Slot012.WheelClient[i]["symbol_list"];
            data["reel"].AddItem(datas);
            data["slot"].AddItem((Json) RandomEx.GetInt(0, datas.Count - 1));
        }

        GameInData = data;
        yield break;
    }

    // 送出轉輪請求
    public override IEnumerator GetGameRunData()
    {
        // The bet sent is the current total bet stored for this slot's ID.
        var request = new Slot12_SpinRequest(CommonData.GetTotalBet(_setting.ID));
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
            CSMessage.NetError(request.Method, result.Status, string.Empty);
        }
    }

    protected override IEnumerator ShowResult()
    {
        if (((Roller_12) RollerBase).WinMoney > 0)
        {
            // Unlike the free-game version, there is no wait here, so WinFun and the base result
            // display start together.
            CoroutineV2.Single(((Roller_12) RollerBase).WinFun()).Start();
        }

        yield return base.ShowResult();
    }
    
    protected override IEnumerator CheckFreeSpin()
    {
        // 如果有 送 free game
        var freeData = GameRunData["free"];
        if (!CheckGetFreeSpinData()) yield break;
        // 觸發freegame盤面[有動畫時間軸]
        SlotController.SlotSoundPool.Play(12141);
        RollerBase.RollerMask.SetActive(true);
        // freeData[0] selects the symbols to highlight. The 2 s wait below gives their animation
        // time to play.
        RollerBase.ShowSymBolAni(freeData[0]);
        yield return CoroutineV2.WaitTime(2f).Start();
        
        //freegame背景音抖動「閾值編8」這音效的時間長於本遊戲免費遊戲的進場自動事件，有其他聲音要發生時，音樂能中斷離開或靜音
        CSAudio.StopMusic();
        // 前景音停止抖動時，要放進場音效(又因為短，要自動回到原本的音樂）
        CoroutineV2.Single(((Roller_12) RollerBase).PlaySound(2f, 12134)).Start();

        // 開啟遮罩
        _controller.GetSlotEffect(5).GetChild(0).gameObject.SetActive(true);
        // The first children of effects 5 and 11 are enabled before OnFreeSpin receives the spin
        // count from freeData[1].
        _controller.GetSlotEffect(11).GetChild(0).gameObject.SetActive(true);
        // 進入免費遊戲
        yield return CoroutineV2.Single(_controller.OnFreeSpin((int) freeData[1], string.Empty)).Start();
        // Runs only after the controller's free-spin coroutine completes, clearing the animations
        // started by ShowSymBolAni.
        RollerBase.RemoveAllSymBolAni();
    }
}
