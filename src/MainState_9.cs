using System.Collections;
using Common.Settings;
using Common.Audio;

public class MainState_9 : BaseMainState
{
    public enum SymbolType
    {
        Wild = 1,
        Scatter = 2,
        SA = 3,
        SB = 4,
        SC = 5,
        SD = 6,
        A = 7,
        K = 8,
        Q = 9,
        J = 10,
        Num10 = 11,
        Num9 = 12
    }

    protected override void CheckUseFunc()
    {
        StepAction = new[]
        {
            CheckCanRun(),//檢查可否執行
            StopGetGameRunDataAni(),//收到伺服器資料可以停止等待
            ShowChangAniBeforGet(),//會影響遊戲數值的先演
            ShowResult(),//顯示中獎線
            CheckJp(),//必要時演出JP
            ShowAllRewardWin(),//演出得分
            CheckBigWin(),//偵測是否有大獎
            ShowChangAniAfterGet(),//演出大獎或是表演情境
            CheckFreeSpin(),//偵測是否有免費遊戲
            CheckGetResoure()
        };
    }

    public override IEnumerator GetGameInData()
    {
        GameInData = new Json();
        GameInData["reel"] = Json.Parse("[]");
        GameInData["slot"] = Json.Parse("[]");
        //產生進場表演資料
        for (int reelIndex = 1; reelIndex <= _rollerType1.RollerColumnNum; ++reelIndex)
        {
            Json symbols = (Json)CSSettingsV3.Slot009.WheelClient[reelIndex]["symbol_list"];
            GameInData["reel"].AddItem(symbols);
            GameInData["slot"].AddItem(RandomEx.GetInt(0, symbols.Count - 1));
        }
        yield break;
    }

    public override IEnumerator GetGameRunData()
    {
        var request = new Common.Net.Slot9_SpinRequest(CommonData.GetTotalBet(_setting.ID));
        yield return Common.Net.CasinoNet.SendAsync(request);
        var response = request.Result;
        if (response.IsValid)
        {
            GameRunData = response.Data;
        }
        else
        {
            CSMessage.NetError(request.Method, response.Status, string.Empty);
        }
    }

    protected override IEnumerator CheckFreeSpin()
    {
        Json freeData = GameRunData["free"];
        if (freeData == null)
        {
            yield break;
        }

        SlotController.SlotSoundPool.Play(9134);
        yield return CoroutineV2.Single(base.CheckFreeSpin()).Start();
    }
}
