/*
 * Runs the main-game rounds of slot 4. It builds a random starting screen from the main reel
 * strips, sends a spin request carrying the total bet, and plays the step sequence set in
 * CheckUseFunc. Its free-spin step plays a sound and hands over to the base handling only when the
 * response contains free-spin data. It also declares the slot's symbol numbering.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Common.Net;
using Common.Net.Internal;
using EngineU5.NetManagerV2;
using Common.Settings;

public class MainState_4 : BaseMainState
{
    protected override void CheckUseFunc()
    {
        StepAction = new IEnumerator[]
        {
            CheckCanRun(),//檢查是否能旋轉
            StopGetGameRunDataAni(),//停止拿資料停輪
            ShowChangAniBeforGet(),//拿到資料時的假資料變化動畫
            ShowResult(),//停下來呈現的圖面
            ShowAllRewardWin(),//小遊戲得獎顯示結果
            CheckBigWin(),//大分與一般贏錢跑分
            ShowChangAniAfterGet(),//拿到資料後的假資料變化動畫
            CheckFreeSpin(),
            CheckGetResoure(),//遊戲獲獎檢查
        };
    }
    public override IEnumerator GetGameInData()
    {
        Json data = new Json();
        data["reel"] = Json.Parse("[]");
        data["slot"] = Json.Parse("[]");
        for (int i = 1; i <= _rollerType1.RollerColumnNum; i++)
        {
            // Main-game strips use keys 1 up to the column count, and each reel starts at a random
            // position within its strip.
            Json reel = (Json)Common.Settings.CSSettingsV3.Slot004.WheelClient[i]["symbol_list"];
            data["reel"].AddItem(reel);
            data["slot"].AddItem(RandomEx.GetInt(0, reel.Count - 1));
        }

        GameInData = data;
        yield break;
    }

    public override IEnumerator GetGameRunData()
    {
        Slot4_SpinRequest request = new Slot4_SpinRequest(CommonData.GetTotalBet(_setting.ID));
        yield return NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(request);
        CasinoResponse tResult = request.Result;
        // An invalid response is reported and leaves GameRunData as it was.
        if (!tResult.IsValid)
        {
            CSMessage.NetError(request.Method, tResult.Status, string.Empty);
        }
        else
        {
            GameRunData = tResult.Data;
        }
    }

    protected override IEnumerator CheckFreeSpin()
    {
        Json freeData = GameRunData["free"];
        // With no free entry the step ends without sound or base handling.
        if (freeData == null)
        {
            yield break;
        }

        SlotController.SlotSoundPool.Play(4132);
        yield return base.CheckFreeSpin().Single().Start();
    }

    /// <summary>
    /// Numbering starts at 1, so Bonus is 2 and Num9 is 13.
    /// </summary>
    public enum SymbolType
    {
        Wild = 1,
        Bonus,
        SA,
        SB,
        SC,
        SD,
        SE,
        A,
        K,
        Q,
        J,
        Num10,
        Num9
    }
}
