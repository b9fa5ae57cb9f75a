/*
 * Runs the base game of this slot. It builds a random opening screen from settings, requests a
 * spin with the total bet, turns server wild data into tagged symbols, and shows results after
 * tokens fly. When a spin grants free games, it prepares the free spin panel, resets the free
 * state to ordinary free spins at page -1, and starts free spin mode with the count from the
 * server.
 */
using System;
using System.Collections;
using Common.Net;
using Common.Settings;
using EngineU5.NetManagerV2;

public class MainState_54 : BaseMainState
{
    /// <summary>
    /// Symbol ids used by the server and by TagSlotData; WILD2 to WILD5 and WILD8 are the tagged
    /// forms set in HandleGameRunData.
    /// </summary>
    public enum SymbolType
    {
        BONUS = 1,
        WILD = 2,
        SS = 3,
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
        WILD2 = 15,
        WILD3 = 16,
        WILD4 = 17,
        WILD5 = 18,
        WILD8 = 19
    }

    /// <summary>
    /// The free spin state and its roller are looked up from the controller each time they are
    /// read.
    /// </summary>
    public FreeSpinState_54 FreeState => (FreeSpinState_54)_controller.GetState(GameType.FREESPIN);
    public FreeSpinRoller_54 FreeRoller => (FreeSpinRoller_54)_controller.GetGameUI(FreeState);

    protected override void CheckUseFunc()
    {
        StepAction = new[]
        {
            CheckCanRun(), //////////檢查是否能使用
            StopGetGameRunDataAni(), ////////停止拿server假資訊動畫
            ShowChangAniBeforGet(), ///////秀出拿server假資訊之前的過場動畫
            ShowResult(), ////////顯示真實結果
            ShowAllRewardWin(), ////////顯示當次滾輪有得到的獎金
            CheckBigWin(), /////////檢查是否滿足bigwin條件
            ShowChangAniAfterGet(), //////秀出拿server假資訊之後的過場動畫
            CheckFreeSpin(), //////////檢查是否觸發freeSpin
            CheckGetResoure(),
        };
    }

    public override IEnumerator GetGameInData()
    {
        var data = new Json();
        data["reel"] = Json.Parse("[]");
        data["slot"] = Json.Parse("[]");
        for (int i = 1; i <= _rollerType1.RollerColumnNum; ++i)
        {
            // Base strips are at WheelClient[column], without the 1000 offset the free game uses.
            var symbol_list = (Json) CSSettingsV3.Slot054.WheelClient[i]["symbol_list"];
            data["reel"].AddItem(symbol_list);
            data["slot"].AddItem(RandomEx.GetInt(0, symbol_list.Count));
        }

        GameInData = data;
        yield break;
    }

    public override IEnumerator GetGameRunData()
    {
        // Spins with the total bet for this slot id; an invalid result leaves GameRunData
        // unchanged and reports the error.
        var request = new Slot_SpinRequest(_setting.SendServerID, CommonData.GetTotalBet(_setting.ID));


        yield return NetManager.SendAsync(request);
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

    protected override void HandleGameRunData()
    {
        var wildList = GameRunData["wild"];
        if (wildList != null)
        {
            foreach (var item in wildList)
            {
                var indexInt = Convert.ToInt16(item.Key);
                var indexList = item.Value;
                foreach (var index in indexList)
                {
                    if (indexInt == (int) SymbolType.BONUS || indexInt == (int) SymbolType.SE)
                    {
                        if (indexInt == (int) SymbolType.SE)
                            TagSlotData[index.Value.IntValue] = (Json) (int) SymbolType.WILD8;
                        continue;
                    }

                    // Same wild mapping as the free game: SA (4) becomes 17 (WILD4), SE becomes
                    // 19, and BONUS is left alone.
                    TagSlotData[index.Value.IntValue] = (Json) (15 + indexInt - 2);
                }
            }
        }
    }

    protected override RunState CheckGetMoneyReturnRunState()
    {
        // A present TagCtData returns None instead of the base decision.
        if (this.TagCtData != null)
        {
            return RunState.None;
        }

        return base.CheckGetMoneyReturnRunState();
    }

    protected override IEnumerator ShowResult()
    {
        yield return ((Roller_54) _rollerType1).FlyToken();
        if (!CheckGetMoney())
        {
            yield return RunState.SkipRun;
        }
        else
        {
            yield return ((Roller_54) _rollerType1).RunWildAni();
            yield return base.ShowResult();
        }
    }

    /// <summary>
    /// Does nothing without free spin data. When collect data is present, the panel opens with the
    /// token count at free[2][1]; otherwise its collect part is closed.
    /// </summary>
    protected override IEnumerator CheckFreeSpin()
    {
        if (!CheckGetFreeSpinData())
            yield break;
        RollerBase.RollerMask.SetActive(true);
        var script = _controller.SlotFreeSpinGetContent.GetComponentInChildren<SlotFreeSpinGetPanel_54>(true);
        if (this.CommonData.SlotInData["c"] != null)
        {
            script.CheckOpenCollect(true, (int) GameRunData["free"][2][1]);
        }
        else
        {
            script.CheckOpenCollect(false, 0);
        }

        script.CheckPayUp(false, 0);
        //收集玩法要在下輪進入的時候將bool改為true
        FreeState.IsCollectGame = false;
        // Page -1 keeps the free roller on its first container, since ImplementShow shows that
        // container for pages below 3.
        FreeRoller.NowCollectPage = -1;
        yield return ((Roller_54) _rollerType1).ShowSymbolClickAni();
        Common.Audio.CSAudio.StopMusic();
        // Free spins start as a new coroutine with the count in free[1], after the click animation
        // and with the music stopped.
        yield return CoroutineV2
            .Single(_controller.OnFreeSpin((int) GameRunData["free"][1]))
            .Start();
    }
}
