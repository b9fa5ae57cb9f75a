/*
 * Runs the main spin flow of slot 48 and hands control to the free-spin state when a round grants
 * free spins. It seeds main reels from wheel keys 1 and up, sends the total bet in a spin request,
 * and replays the result through StepAction. When the result holds "rs" data, HasRsDataRun builds
 * a scatter entry from symbol values 1 and 2 and a matching "free" entry, then runs CheckFreeSpin.
 * CheckFreeSpin shows the choice page, then RunFreeSpin loops freeState through
 * _controller.RunSpin for the number of rounds in TagRsData[1]. After the loop it restores the
 * main game. Bonus handling mirrors the free state but hides the main roller instead.
 */
using System.Collections;
using System.Collections.Generic;
using Common;
using Common.Audio;
using Common.Net;
using Common.Net.Internal;
using Common.Settings;
using EngineU5;
using EngineU5.NetManagerV2;
using UnityEngine;

/// <summary>
///     主流程
/// </summary>
public class MainState_48 : BaseMainState
{
    /// <summary>
    /// Numeric symbol ids; FilterRsScatter compares raw slot values 1 and 2 directly rather than
    /// using these names.
    /// </summary>
    public enum SymbolType
    {
        Bonus = 1,
        Wild = 2,
        SA = 3,
        SB = 4,
        SC = 5,
        SD = 6,
        SE = 7,
    }

    public MainState_48()
    {
    }

    private FreeSpinState_48 freeState
    {
        // Looked up from the controller on every access, so it always reflects the controller's
        // current free-spin state object.
        get { return (FreeSpinState_48) _controller.GetState(GameType.FREESPIN); }
    }

    private Roller_48 freeRoller
    {
        // Depends on freeState, so it resolves to whichever UI the controller pairs with that
        // state.
        get { return (Roller_48) _controller.GetGameUI(freeState); }
    }

    protected override void CheckUseFunc()
    {
        // Main order adds CheckRsData and CheckGetResoure after CheckBonus, so bonus play finishes
        // before the "rs" handling.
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
            CheckGetResoure()
        };
    }

    public override IEnumerator GetGameInData()
    {
        var j = new Json();

        j["reel"] = Json.Parse("[]");
        j["slot"] = Json.Parse("[]");
        for (int i = 1; i <= _rollerType1.RollerColumnNum; i++)
        {
            // Main reels read wheel keys 1 to RollerColumnNum directly, without the 1000 offset
            // used by the free state.
            var temp = (Json) CSSettingsV3.Slot048.WheelClient[i]["symbol_list"];
            j["reel"].AddItem(temp);
            j["slot"].AddItem(RandomEx.GetInt(0, temp.Count - 1));
        }

        GameInData = j;
        yield break;
    }

    public override IEnumerator GetGameRunData()
    {
        // The request carries this slot's total bet; the free-spin request takes no bet.
        var request = new Slot48_SpinRequest(CommonData.GetTotalBet(_setting.ID));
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

    //將slot的scatter分割出來算
    void FilterRsScatter()
    {
        // Collects every index in GameRunData["slot"] whose value is 1 or 2; for slot [3,1,5,2,1]
        // this gives [1,3,4].
        var checkIndexArray = Json.Parse("[]");
        Json rollData = GameRunData["slot"];
        //遍歷res
        for (int i = 0, im = rollData.Count; i < im; i++)
        {
            //如果是free 或 retigger 則表示是scatter
            if ((int) rollData[i] == 1 || (int) rollData[i] == 2)
            {
                //加入index
                checkIndexArray.AddItem(i);
            }
        }

        Json temp = Json.Parse("[]");
        temp.AddItem(checkIndexArray);
        // The amount is 0, so the scatter step that follows highlights these positions but adds
        // nothing to the win total.
        temp.AddItem(0);

        // Replaces any earlier "scatter" entry with a single item [indices, 0], so the example
        // above becomes [[[1,3,4],0]].
        GameRunData["scatter"] = Json.Parse("[]");
        GameRunData["scatter"].AddItem(temp);
    }

    protected override bool CheckGetMoney()
    {
        if (GameRunData["line"] != null)
        {
            return true;
        }

        if (GameRunData["way"] != null)
        {
            return true;
        }

        if (GameRunData["scatter"] != null)
        {
            return true;
        }

        if (CheckGetFreeSpinData())
        {
            return true;
        }

        if (GameRunData["b"] != null)
        {
            return true;
        }

        if (GameRunData["jp"] != null)
        {
            return true;
        }

        // Unlike the free state, "rs" alone also counts as a result worth processing.
        if (GameRunData["rs"] != null)
        {
            return true;
        }

        return false;
    }

    protected override bool CheckGetFreeOrBonus()
    {
        if (GameRunData["free"] != null && (int) GameRunData["free"][1] > 0)
        {
            return true;
        }

        if (GameRunData["b"] != null)
        {
            return true;
        }

        // "rs" alone is enough to route the round into the free-spin path.
        if (GameRunData["rs"] != null)
        {
            return true;
        }

        return false;
    }

    protected override IEnumerator CheckBonus()
    {
        if (!CheckGetBonusData())
        {
            yield break;
        }

        var bonusData = GameRunData["b"];

        RollerBase.RollerMask.SetActive(true);
        yield return CoroutineV2.WaitTime(1);
        RollerBase.RemoveAllSymBolAni();
        //顯示動畫
        yield return CoroutineV2.Single(BeforBonusShowAni()).Start();

        // Hides the main roller for the bonus game; the free state hides the free roller instead.
        _controller.HideMainSlotRoller();
        //開啟ＢＯＮＵＳＧＡＭＥ
        yield return CoroutineV2.Single(_controller.OnBonusGame(new object[] {2, bonusData}, SlotDefaultSound.BonusBg)).Start();
        //關閉ＢＯＮＵＳＧＡＭＥ
        _controller.ShowMainSlotRoller();

        ((Roller_48)_rollerType1).UpdateTreasureBowlState();
        ((Roller_48)_rollerType1).TreasureBowl.SetActive(true);
        ((Roller_48)_rollerType1).TreasureBowl.GetComponentInChildren<Animator>().Play("Slot48_Bowl_Idle");
    }

    private IEnumerator BeforBonusShowAni()
    {
        SlotController.SlotSoundPool.Play(48132);
        ((Roller_48)_rollerType1).TreasureBowl.GetComponentInChildren<Animator>().Play("Slot48_Bowl_Change");
        yield return CoroutineV2.WaitTime(1.8f);

        SlotController.SlotSoundPool.Play(48405);
        _controller.GetSlotEffect(3).GetChild(0).gameObject.SetActive(true);
        yield return CoroutineV2.WaitTime(0.5f);
    }

    /// <summary>
    /// 不知道為什麼在for A中直接關閉寶箱會有問題,所以改用等待true一定時間後執行
    /// </summary>
    private IEnumerator CloseTreasureBowl(int times)
    {
        for (int i = 0; i < times; i++)
        {
            yield return new WaitForEndOfFrame();
        }
        ((Roller_48)_rollerType1).TreasureBowl.SetActive(false);
    }

    protected override bool CheckGetBonusData()
    {
        var bonusData = GameRunData["b"];
        if (bonusData == null)
        {
            return false;
        }

        if (bonusData.Count <= 0)
        {
            return false;
        }

        return true;
    }

    protected override IEnumerator ShowAllRewardWin()
    {
        var winList = GameRunData["way"];
        double money = 0;

        if (winList != null)
        {
            // Same per-frame wait as in the free state, so treasure animations finish before any
            // win effect starts.
            while (((Roller_48)_rollerType1).treasures.Count > 0)
                yield return null;
            RollerBase.RollerMask.SetActive(true);
            foreach (var childIndex in winList)
            {
                money += (double) childIndex.Value[1];
            }
            JoinWinMoney(money);
            SlotController.SlotSoundPool.Play(SlotCommonData.GetSoundStartId(_setting.ID, SlotDefaultSound.AllLineWin));
            yield return CoroutineV2.Single(RollerBase.AllWayWin(winList, money)).Start();
        }

        // Way and scatter totals are joined separately, each starting again from 0.
        winList = GameRunData["scatter"];
        money = 0;

        if (winList != null)
        {
            while (((Roller_48)_rollerType1).treasures.Count > 0)
                yield return null;
            RollerBase.RollerMask.SetActive(true);
            foreach (var childIndex in winList)
            {
                money += (double) childIndex.Value[1];
            }
            JoinWinMoney(money);
            SlotController.SlotSoundPool.Play(SlotCommonData.GetSoundStartId(_setting.ID, SlotDefaultSound.AllLineWin));
            yield return CoroutineV2.Single(RollerBase.AllScatterWin(winList, money)).Start();
        }
    }

    /// <summary>
    /// 修改假的scatter
    /// </summary>
    protected override IEnumerator HasRsDataRun()
    {
        // A synthetic scatter is built only when the server gave "rs" without a scatter; an
        // existing scatter is kept as it is.
        if (GameRunData.ContainsKey("rs") == true && GameRunData.ContainsKey("scatter") == false)
        {
            FilterRsScatter();
        }
        GameRunData["free"] = new Json();
        // Uses the position list of the first scatter entry, so CheckFreeSpin highlights exactly
        // those symbols.
        GameRunData["free"][0] = GameRunData["scatter"][0][0];
        // Sets the count to 1 so the entry counts as a free spin.
        GameRunData["free"][1] = 1;
        yield return CheckFreeSpin();
    }

    protected override IEnumerator CheckFreeSpin()
    {
        if (!CheckGetFreeSpinData())
        {
            yield break;
        }

        var freeData = GameRunData["free"];
        RollerBase.RollerMask.SetActive(true);
        // Highlights the positions listed in freeData[0] before the 2-second pause and the choice
        // page.
        RollerBase.ShowSymBolAni(freeData[0]);
        yield return CoroutineV2.WaitTime(2).Start();
        yield return BaseChoicePage.ShowUI(_controller.SlotBonusGameContent, _controller, this, _setting);
        yield return CoroutineV2.Single(RunFreeSpin()).Start();

        // Runs only after the whole free-spin sequence, including the return to the main game, has
        // finished.
        RollerBase.RemoveAllSymBolAni();
    }

    private IEnumerator RunFreeSpin()
    {
        CSAudio.PlaySlotUse(_setting, SlotDefaultSound.FreeSpinBg);

        //開始ＦＲＥＥＳＰＩＮ
        GameRunData["free"][1] = TagRsData[1];
        // The round count comes from TagRsData[1], which overwrites the placeholder 1 set in
        // HasRsDataRun.
        freeState.SpinRound = (int) TagRsData[1];
        freeState.SpinMaxRound = (int) TagRsData[1];
        // Reset so the end screen shows only the wins from this free-spin session.
        freeState.AllSpinWinMoney = 0;

        yield return CoroutineV2.Single(freeState.GetGameInData()).Start();
        // The free roller is rebuilt from freshly generated reels before its UI is set up and
        // shown.
        freeRoller.ReSetRollerData(freeState.GameInData);
        yield return CoroutineV2.Single(freeRoller.InitialUI()).Start();
        yield return CoroutineV2.Single(FreeSpinChangeBg()).Start();
        yield return CoroutineV2.Single(_controller.ShowFreeSpinRoller()).Start();
        yield return CoroutineV2.Single(freeRoller.StartGameAni()).Start();

        while (freeState.SpinRound > 0)
        {
            freeState.SpinRound--;
            // Decrement first, then show rounds used: with 8 rounds the display reads 1 on the
            // first spin and 8 on the last.
            _controller.BottomFreeSpin.SetCurrentRound(freeState.SpinMaxRound - freeState.SpinRound);
            yield return CoroutineV2.Single(_controller.RunSpin(freeState)).Start();

            if (freeState.GameRunData == null)
            {
                // A spin that leaves no result ends the loop at once, and the end screen below is
                // skipped.
                freeState.SpinRound = 0;
            }
            else if (freeState.SpinRound == 0)
            {
                // The end screen appears only after a round that succeeds with no rounds left,
                // after a 2-second pause.
                yield return CoroutineV2.WaitTime(2).Start();
                yield return CoroutineV2.Single(_controller.ShowEndUI(freeState.AllSpinWinMoney)).Start();
            }
        }

        // Uses the free state's background switch on the way out, after entering through this
        // state's own FreeSpinChangeBg.
        yield return CoroutineV2.Single(freeState.FreeSpinChangeBg()).Start();
        yield return CoroutineV2.Single(_controller.ShowMainGame()).Start();
        yield return CoroutineV2.Single(RollerBase.StartGameAni()).Start();

        CSAudio.PlaySlotUse(_setting, SlotDefaultSound.Bg);
    }
}
