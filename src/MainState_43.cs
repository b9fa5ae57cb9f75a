using System.Collections;
using System.Collections.Generic;
using Common.Net;
using Common.Settings;

/// <summary>
/// 43 主遊戲: 1~5 軸是一般轉輪, 6~9 軸是疊在 2~5 軸上的 Wild 轉輪
/// </summary>
public class MainState_43 : BaseMainState
{
    public enum SymbolType
    {
        Bonus = 1,
        Wild = 2,
        W3 = 29,
    }

    // 免費遊戲接續的轉輪位置及盤面 (Roller_43.RollerAniEnd)
    public Json FreespinRow1Data = Json.Parse("[]");
    public Json FreespinSlotData = Json.Parse("[]");

    // 整軸Wild的轉輪
    public HashSet<int> FullWildReels = new HashSet<int>();

    // 有Wild的轉輪 (bit: 軸號)
    public int WinWithWild;

    private Roller_43 _roller
    {
        get
        {
            return (Roller_43)_rollerType1;
        }
    }

    public static bool IsWildSymbol(int symbolType)
    {
        return symbolType == (int)SymbolType.Wild || symbolType == (int)SymbolType.W3;
    }

    /// <summary>
    /// 主遊戲的Wild在免費遊戲顯示的圖
    /// </summary>
    public static int WildTypeMainGameToFreespin(int symbolType)
    {
        return symbolType == (int)SymbolType.Wild ? (int)SymbolType.W3 : symbolType;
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
            CheckFreeSpin(),//免費遊戲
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
            Json symbols = (Json)CSSettingsV3.Slot043.WheelClient[_roller.GetWheelClientIndex(reelIndex)]["symbol_list"];
            GameInData["reel"].AddItem(symbols);
            GameInData["slot"].AddItem(RandomEx.GetInt(0, symbols.Count - 1));
        }
        yield break;
    }

    public override IEnumerator GetGameRunData()
    {
        var request = new Slot43_SpinRequest(CommonData.GetTotalBet(_setting.ID));
        yield return CasinoNet.SendAsync(request);
        var response = request.Result;
        if (response.IsValid)
        {
            GameRunData = response.Data;
            _roller.CheckNewWild(GameRunData["slot"]);
        }
        else
        {
            CSMessage.NetError(request.Method, response.Status, string.Empty);
        }
    }

    /// <summary>
    /// 6~9 軸有Wild: 演變Wild動畫
    /// </summary>
    protected override IEnumerator ShowChangAniBeforGet()
    {
        WinWithWild = 0;
        Json slot = GameRunData["slot"];
        for (int i = 6; i <= _rollerType1.RollerColumnNum; i++)
        {
            for (int row = 0; row < _rollerType1.RollerRowNum; row++)
            {
                if (IsWildSymbol(slot[row * _rollerType1.RollerColumnNum + i - 1].IntValue))
                    WinWithWild |= 1 << i;
            }
        }
        yield return CoroutineV2.Single(_roller.ChangeWildAni()).Start(this);

        var baseStep = base.ShowChangAniBeforGet();
        while (baseStep.MoveNext())
            yield return baseStep.Current;
    }
}
