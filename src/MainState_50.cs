using System.Collections;
using Common.Audio;
using Common.Net;
using Common.Net.Internal;
using Common.Settings;
using EngineU5.NetManagerV2;

/// <summary>
/// 機台50的主流程: 三個 Bonus 開選擇頁 (ChoicePage_50), 選到的免費遊戲 (free_info: 列數, 次數) 在 FreeSpinRoller_50 上轉;
/// Wild 飛進聚寶盆, 伺服器給 b 時翻金幣拿 JP (SlotBonusGame_50)
/// </summary>
public class MainState_50 : BaseMainState
{
    public enum SymbolType
    {
        Bonus = 1, Wild = 2, SA = 3, SB = 4, SC = 5, SD = 6, SE = 7, A = 8, K = 9, Q = 10, J = 11, Num10 = 12, Num9 = 13
    }

    private FreeSpinState_50 freeState { get { return (FreeSpinState_50)_controller.GetState(GameType.FREESPIN); } }
    private FreeSpinRoller_50 freeRoller { get { return (FreeSpinRoller_50)_controller.GetGameUI(freeState); } }

    protected override void CheckUseFunc()
    {
        StepAction = new[]
        {
            CheckCanRun(),
            StopGetGameRunDataAni(),
            ShowChangAniBeforGet(),
            ShowResult(),
            ShowAllRewardWin(),
            CheckBigWin(),
            ShowChangAniAfterGet(),
            CheckBonus(),
            CheckRsData(),
            CheckGetResoure(),
        };
    }

    public override IEnumerator GetGameInData()
    {
        Json json = new Json();
        json["reel"] = Json.Parse("[]");
        json["slot"] = Json.Parse("[]");
        for (int i = 1; i <= _rollerType1.RollerColumnNum; i++)
        {
            var symbolList = (Json)CSSettingsV3.Slot050.WheelClient[i]["symbol_list"];
            json["reel"].AddItem(symbolList);
            json["slot"].AddItem(RandomEx.GetInt(0, symbolList.Count - 1));
        }
        GameInData = json;
        yield break;
    }

    public override IEnumerator GetGameRunData()
    {
        var request = new Slot50_SpinRequest(CommonData.GetTotalBet(_setting.ID));
        yield return NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(request);
        var result = request.Result;

        if (result.IsValid)
        {
            GameRunData = result.Data;
        }
        else
        {
            CSMessage.NetError(request.Method, result.Status, string.Empty);
        }
    }

    protected override bool CheckGetMoney()
    {
        return base.CheckGetMoney() || GameRunData["b"] != null;
    }

    protected override bool CheckGetFreeOrBonus()
    {
        return base.CheckGetFreeOrBonus() || GameRunData["b"] != null;
    }

    /// <summary>
    /// 飛進聚寶盆的寶物都到了才演得分
    /// </summary>
    protected override IEnumerator ShowAllRewardWin()
    {
        while (((Roller_50)_rollerType1).treasures.Count > 0)
        {
            yield return null;
        }
        yield return base.ShowAllRewardWin();
    }

    protected override bool CheckGetBonusData()
    {
        Json bonusData = GameRunData["b"];
        return bonusData != null && bonusData.Count > 0;
    }

    /// <summary>
    /// b: [[Wild 位置, JP 類型, JP 金額], [每次翻開的金幣類型]]: 聚寶盆滿了, 翻金幣 (得分由 SlotBonusGame_50 加到 BonusGameTotalWin)
    /// </summary>
    protected override IEnumerator CheckBonus()
    {
        if (!CheckGetBonusData())
        {
            yield break;
        }
        RollerBase.RollerMask.SetActive(true);
        ((Roller_50)_rollerType1).TreasureBowl.GetComponentInChildren<UnityEngine.Animator>().Play("Slot50_Bowl_Change");
        SlotController.SlotSoundPool.Play(50132);
        yield return CoroutineV2.WaitTime(1.96f).Start();
        yield return CoroutineV2.Single(_controller.OnBonusGame(new object[] { GameRunData["b"] }, SlotDefaultSound.BonusBg)).Start();
        ((Roller_50)_rollerType1).UpdateTreasureBowlState();
        RollerBase.RemoveAllSymBolAni();
    }

    /// <summary>
    /// rs: 三個 Bonus, 開選擇頁
    /// </summary>
    protected override IEnumerator HasRsDataRun()
    {
        GameRunData["free"] = new Json();
        GameRunData["free"][0] = GameRunData["scatter"][0][0];
        GameRunData["free"][1] = 1;
        yield return CheckFreeSpin();
    }

    protected override IEnumerator CheckFreeSpin()
    {
        if (!CheckGetFreeSpinData())
        {
            yield break;
        }

        RollerBase.RollerMask.SetActive(true);
        RollerBase.ShowSymBolAni(GameRunData["free"][0]);
        yield return CoroutineV2.WaitTime(2f).Start();
        RollerBase.RemoveAllSymBolAni();

        CSAudio.PlaySlotUse(_setting, SlotDefaultSound.ExBg1);
        yield return BaseChoicePage.ShowUI(_controller.SlotBonusGameContent, _controller, this, _setting);
        yield return CoroutineV2.Single(RunFreeSpin()).Start();
        CSAudio.PlaySlotUse(_setting, SlotDefaultSound.Bg);
    }

    /// <summary>
    /// 選到的免費遊戲: TagRsData [選的按鈕, free_info 編號]
    /// </summary>
    private IEnumerator RunFreeSpin()
    {
        int spins = CSSettingsV3.Slot050.FreeInfo[TagRsData[1].IntValue].Spins;
        GameRunData["free"][1] = spins;
        freeState.SpinRound = spins;
        freeState.SpinMaxRound = spins;
        freeState.AllSpinWinMoney = 0;

        yield return CoroutineV2.Single(freeState.GetGameInData()).Start();
        freeRoller.ReSetRollerData(freeState.GameInData);
        yield return CoroutineV2.Single(freeRoller.InitialUI()).Start();
        yield return CoroutineV2.Single(_controller.ShowFreeSpinRoller()).Start();
        yield return CoroutineV2.Single(freeRoller.StartGameAni()).Start();
        CSAudio.PlaySlotUse(_setting, SlotDefaultSound.FreeSpinBg);

        while (freeState.SpinRound > 0)
        {
            freeState.SpinRound--;
            _controller.BottomFreeSpin.SetCurrentRound(freeState.SpinMaxRound - freeState.SpinRound);
            yield return CoroutineV2.Single(_controller.RunSpin(freeState)).Start();
            if (freeState.GameRunData == null)
            {
                freeState.SpinRound = 0;
            }
            else if (freeState.SpinRound == 0)
            {
                yield return CoroutineV2.WaitTime(2f).Start();
                yield return CoroutineV2.Single(_controller.ShowEndUI(freeState.AllSpinWinMoney)).Start();
            }
        }

        yield return CoroutineV2.Single(_controller.ShowMainGame()).Start();
        yield return CoroutineV2.Single(RollerBase.StartGameAni()).Start();
    }
}
