/*
 * Runs one spin of slot game 55 as a chain of coroutine steps listed in CheckUseFunc.
 * GetGameInData builds random starting reels from the client wheel settings. GetGameRunData sends
 * the spin request and stores the server result in GameRunData, which CheckCanRun, CheckBonus and
 * the other steps read. Coin, bonus and collect animations go through the Roller_55 view of the
 * shared roller.
 */
using Engine.Resource;
using Common.Net;
using Common.Net.Internal;
using EngineU5;
using EngineU5.NetManagerV2;
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using HeavyDutyInspector;

public class MainState_55 : BaseMainState
{
    public enum SymbolType
    {
        Scatter = 1,
        SA,
        SB,
        SC,
        SD,
        SE,
        SF,
        SG,
        SH
    };

    /// <summary>
    /// The cast throws an InvalidCastException if _rollerType1 is not a Roller_55.
    /// </summary>
    protected Roller_55 _SpinRoller {
        get{ return (Roller_55)_rollerType1; }
    }

    protected override void CheckUseFunc()
    {
        // CheckCanRun fills ResourceList, ExResourceList and the roller coin list from
        // GameRunData.
        StepAction = new IEnumerator[]{
            CheckCanRun(),
            StopGetGameRunDataAni(),
            ShowChangAniBeforGet(),
            ShowResult(),
            ShowAllRewardWin(),
            CheckBigWin(),
            ShowChangAniAfterGet(),
            CheckBonus(),
            CheckGetResoure()
        };
    }

    public override IEnumerator GetGameInData()
    {
        // 自訂義遊戲開始slot list和reel list的方式
        Json _InData = new Json();
        _InData["reel"] = Json.Parse("[]");
        _InData["slot"] = Json.Parse("[]");
        // Wheel settings are indexed from 1, so the loop covers 1 to RollerColumnNum inclusive,
        // adding one symbol list and one random start index per column.
        for (int i = 1; i <= _rollerType1.RollerColumnNum; i++) {
            Json symbol_list = (Json)Common.Settings.CSSettingsV3.Slot055.WheelClient[i]["symbol_list"];
            _InData["reel"].AddItem(symbol_list);
            _InData["slot"].AddItem((Json)RandomEx.GetInt(0, symbol_list.Count - 1));
        }

        GameInData = _InData;
        yield return null;
    }

    public override IEnumerator GetGameRunData()
	{
        var request = new Slot55_SpinRequest(CommonData.GetTotalBet(_setting.ID));
	    yield return NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(request);
        var response = request.Result;
        // On failure this method leaves GameRunData unchanged and reports a network error.
        if (response.IsValid)
        {
            GameRunData = response.Data;
        }
        else
        {
            CSMessage.NetError(request.Method, response.Status, string.Empty);
        }
    }

    protected override IEnumerator CheckCanRun() 
	{
        // With no result, both resource lists are cleared and the run stops before any roller
        // work.
        if (GameRunData == null)
        {
            ResourceList = null;
			ExResourceList = null; 
            yield return RunState.StopRun;
        }
        else
        {
            ResourceManager.AddResourceItemsFromServer(GameRunData["pay"]);

            // A missing get or ext_get is replaced with an empty array, so both resource lists are
            // always built from an array.
            if (GameRunData["get"] == null)
            {
                GameRunData["get"] = Json.Parse("[]");
            }

            if (GameRunData["ext_get"] == null)
            {
                GameRunData["ext_get"] = Json.Parse("[]");
            }

            ResourceList = ResourceManager.GetResoureItemsFromServer(GameRunData["get"]);
            ExResourceList = ResourceManager.GetResoureItemsFromServer(GameRunData["ext_get"]);

            // Coins are placed only when the server sends ct; otherwise any coins left in coinList
            // are cleared.
            if (GameRunData["ct"] != null)
            {
                _SpinRoller.SetRandomCoinOnSymbol((int)GameRunData["ct"]["2"]);
            }
            else
            {
                _SpinRoller.coinList.Clear();
            }

            _SpinRoller.CheckSpecialAni();
            yield return _controller.OnSpin(this).Single().Start();

            // Ready-hand data is worked out after the OnSpin coroutine completes.
            ReadyHandData = this.CommonData.FindSymbolOnRoller(RollerBase.RollerData, GameRunData["slot"], _rollerType1.ReadyHandSymbolType);
            ReadyHandData = FindReadyHandReel(ReadyHandData);
        }
    }

    protected override IEnumerator CheckBonus()
    {
        if (!CheckGetBonusData()) {
            yield break;
        }
        // bPlayBonus stays true for the whole bonus sequence and is reset only at its end.
        _SpinRoller.bPlayBonus = true;

        Json bonusData = GameRunData["bonus"];

        RollerBase.RollerMask.SetActive(true);
        RollerBase.ShowSymBolAni(bonusData[0]);
        //播放拿到Bonus的聲音
        SlotController.SlotSoundPool.Play(55404);
        yield return CoroutineV2.WaitTime(2.0f).Start();
        _SpinRoller.SetMainAniShow(false);

        // The bonus game receives 1, the first number of the first bonus entry, and that entry's
        // second value.
        yield return _controller.OnBonusGame(new object[] { 1, (int)bonusData[1][0][0], bonusData[1][0][1] }, SlotDefaultSound.BonusBg).Single().Start();

        Common.Audio.CSAudio.PlaySlotUse(_setting, SlotDefaultSound.Bg);

        _SpinRoller.SetMainAniShow(true);
        RollerBase.RemoveAllSymBolAni();

        _SpinRoller.bPlayBonus = false;
        yield return CoroutineV2.WaitTime(1f).Start();
    }

    protected override IEnumerator ShowChangAniBeforGet() {
        //播放硬幣及聲音動畫
        yield return _SpinRoller.ShowCoinAni().Single().Start();

        yield return base.ShowChangAniBeforGet().Single().Start();
    }

    //提升目前的收集資料
    public void SetCollectLevelUp()
    {
        _SpinRoller.nowCollectLevel++;
        // The level cycles from 0 to 3: at 3 it rises to 4 and is reset to 0.
        if (_SpinRoller.nowCollectLevel == 4)
            _SpinRoller.nowCollectLevel = 0;
    }

    protected override IEnumerator CheckGetResoure() {
        // Base resource collection finishes before the collect animation starts.
        yield return base.CheckGetResoure().Single().Start();

        //收集動畫
        yield return _SpinRoller.CheckCollect().Single().Start();
    }

}
