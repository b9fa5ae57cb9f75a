using System.Collections;
using Common.Audio;
using Common.Net;
using Common.Net.Internal;
using Common.Settings;
using EngineU5.NetManagerV2;

/// <summary>
/// 機台51的主流程: 三個Bonus開選擇頁, 選到免費遊戲 (1~5, 5是神秘選擇) 或攻頂骰子 (Bonus)
/// </summary>
public class MainState_51 : BaseMainState
{
    public enum SymbolType
    {
        BONUS = 1, WILD = 2, SA = 3, SB = 4, SC = 5, SD = 6, SE = 7, A = 8, K = 9, Q = 10, J = 11, NUM10 = 12, NUM9 = 13
    }

    private FreeSpinState_51 freeState { get { return (FreeSpinState_51)_controller.GetState(GameType.FREESPIN); } }
    private Roller_51 freeRoller { get { return (Roller_51)_controller.GetGameUI(freeState); } }

    /// <summary>
    /// 免費遊戲中累積的選擇次數
    /// </summary>
    public int ChoiceTimes { get; set; }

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
            var symbolList = (Json)CSSettingsV3.Slot051.WheelClient[i]["symbol_list"];
            json["reel"].AddItem(symbolList);
            json["slot"].AddItem(RandomEx.GetInt(0, symbolList.Count));
        }
        GameInData = json;

        ((Roller_51)RollerBase).TxWild.text = string.Empty;
        ((Roller_51)RollerBase).TxChoicTimes.transform.parent.gameObject.SetActive(false);
        yield break;
    }

    public override IEnumerator GetGameRunData()
    {
        var request = new Slot51_SpinRequest(CommonData.GetTotalBet(_setting.ID));
        yield return NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(request);
        var result = request.Result;

        if (result.IsValid)
        {
            GameRunData = result.Data;
        }
        else
        {
            CSMessage.NetError(request.Method, result.Status);
        }
    }

    /// <summary>
    /// rs: 三個Bonus, 開選擇頁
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

        freeState.AllSpinWinMoney = 0;
        freeState.SpinRound = 0;
        CSAudio.PlaySlotUse(_setting, SlotDefaultSound.ExBg1);
        yield return BaseChoicePage.ShowUI(_controller.SlotBonusGameContent, _controller, this, _setting);
        if (freeState.SpinRound > 0)
        {
            yield return CoroutineV2.Single(RunFreeSpin()).Start();
        }
        CSAudio.PlaySlotUse(_setting, SlotDefaultSound.Bg);
    }

    private IEnumerator RunFreeSpin()
    {
        yield return CoroutineV2.Single(freeRoller.StartGameAni()).Start();
        while (freeState.SpinRound > 0)
        {
            freeState.SpinRound -= 1;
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
                // 免費遊戲中累積的選擇: 再開一次選擇頁
                if (freeState.TagRsData != null)
                {
                    ChoiceTimes = ChoiceTimes > 0 ? ChoiceTimes - 1 : 0;
                    yield return BaseChoicePage.ShowUI(_controller.SlotBonusGameContent, _controller, this, _setting);
                }
            }
        }
        yield return CoroutineV2.Single(freeState.FreeSpinChangeBg()).Start();
        yield return CoroutineV2.Single(_controller.ShowMainGame()).Start();
        yield return CoroutineV2.Single(RollerBase.StartGameAni()).Start();
    }

    /// <summary>
    /// 選到免費遊戲: TagRsData [選的按鈕, free_info 編號]
    /// </summary>
    public IEnumerator IniFreeSpinInfo()
    {
        int spins = CSSettingsV3.Slot051.FreeInfo[(int)TagRsData[1]].Spins;
        GameRunData["free"][1] = spins;
        _controller.SetWinMoneyAndRunAni(this, freeState.AllSpinWinMoney, true);
        freeState.AllSpinWinMoney = 0;
        freeState.SpinRound = spins;
        freeState.SpinMaxRound = spins;
        yield return CoroutineV2.Single(freeState.GetGameInData()).Start();
        freeRoller.ReSetRollerData(freeState.GameInData);
        yield return CoroutineV2.Single(freeRoller.InitialUI()).Start();
        if (!_controller.IsInFreeSpin)
        {
            yield return CoroutineV2.Single(_controller.ShowFreeSpinRoller()).Start();
        }
        _controller.BottomFreeSpin.SetMaxRound(spins);
    }

    /// <summary>
    /// 選到攻頂骰子: TagRsData 給 Bonus 遊戲
    /// </summary>
    public IEnumerator IniBonusGameInfo()
    {
        yield return CoroutineV2.Single(_controller.OnBonusGame(new object[] { TagRsData }, SlotDefaultSound.BonusBg)).Start();
    }
}
