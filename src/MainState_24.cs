using System.Collections;
using Common.Net;
using Common.Settings;

/// <summary>
/// 聚寶盆: Wild 飛進聚寶盆 (Roller_24), 寶石 (Scatter) 開 Bonus 翻金幣拿 JP (SlotBonusGame_24)
/// </summary>
public class MainState_24 : BaseMainState
{
    public enum SymbolType
    {
        Wild = 1,
        Scatter = 2,
    }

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
            CheckBonus(),//翻金幣拿 JP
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
            Json symbols = (Json)CSSettingsV3.Slot024.WheelClient[reelIndex]["symbol_list"];
            GameInData["reel"].AddItem(symbols);
            GameInData["slot"].AddItem(RandomEx.GetInt(0, symbols.Count - 1));
        }
        yield break;
    }

    public override IEnumerator GetGameRunData()
    {
        var request = new Slot24_SpinRequest(CommonData.GetTotalBet(_setting.ID));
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

    /// <summary>
    /// bonus: [[[寶石位置], JP 類型, JP 金額], [每次翻開的金幣類型]]
    /// </summary>
    protected override IEnumerator CheckBonus()
    {
        if (!CheckGetBonusData())
        {
            yield break;
        }
        Json bonusData = GameRunData["bonus"];
        RollerBase.RollerMask.SetActive(true);
        RollerBase.ShowSymBolAni(bonusData[0][0]);
        yield return CoroutineV2.WaitTime(2f).Start(this);
        yield return CoroutineV2.Single(_controller.OnBonusGame(new object[] { bonusData }, SlotDefaultSound.BonusBg)).Start(this);
        JoinWinMoney((double)bonusData[0][2]);
        RollerBase.RemoveAllSymBolAni();
    }
}
