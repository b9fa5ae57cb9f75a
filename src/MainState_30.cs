using System.Collections;
using Common.Net;
using Common.Settings;

public class MainState_30 : BaseMainState
{
    /// <summary>
    /// 1~13: 一格的圖標; 14 以上: 疊起的大圖標的各格 (ReelByRoller_30 補上下格)
    /// </summary>
    public const int MaxOneCellSymbol = 13;

    protected override void CheckUseFunc()
    {
        StepAction = new[]
        {
            CheckCanRun(),//檢查可否執行
            StopGetGameRunDataAni(),//收到伺服器資料可以停止等待
            ShowChangAniBeforGet(),//會影響遊戲數值的先演
            ShowResult(),//顯示中獎線
            ShowAllRewardWin(),//演出得分
            CheckBigWin(),//偵測是否有大獎
            ShowChangAniAfterGet(),//演出大獎或是表演情境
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
            Json symbols = (Json)CSSettingsV3.Slot030.WheelClient[reelIndex]["symbol_list"];
            GameInData["reel"].AddItem(symbols);
            GameInData["slot"].AddItem(RandomEx.GetInt(0, symbols.Count - 1));
        }
        yield break;
    }

    public override IEnumerator GetGameRunData()
    {
        var request = new Slot30_SpinRequest(CommonData.GetTotalBet(_setting.ID));
        yield return CasinoNet.SendAsync(request);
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
}
