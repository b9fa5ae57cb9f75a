/*
 * Runs free games for this slot, either ordinary free spins or the collect game chosen by
 * IsCollectGame, which picks the reel strips, the server request and the settings tables used.
 * Each spin follows StepAction: tokens fly to the roller's meter in ShowResult before wins show,
 * and a spin that collected tokens does not take the base money outcome. Wild results from the
 * server become tagged symbols, and retrigger tokens are summed into AllGetTokenNum for the panel
 * shown when free game info hides.
 */
using System;
using Common.Net;
using Common.Settings;
using EngineU5.NetManagerV2;

public class FreeSpinState_54 : BaseFreeSpinState
{
    public int AllGetTokenNum { get; set; }

    public override void SetData(SlotController controller, BaseSlotSetting setting, BaseGameUI gameBase)
    {
        base.SetData(controller, setting, gameBase);
        // The spin limit is read from the slot's fixed settings row 50.
        SpinLimitRound = (int)CSSettingsV3.SlotFixedBvalue(_setting.ID, 50);
    }

    protected override void CheckUseFunc()
    {
        // Same order as the main game, but ending with a retrigger check in place of the free spin
        // trigger and resource step.
        StepAction = new[]
        {
            CheckCanRun(), //////////檢查是否能使用
            StopGetGameRunDataAni(), ////////停止拿server假資訊動畫
            ShowChangAniBeforGet(), ///////秀出拿server假資訊之前的過場動畫
            ShowResult(), ////////顯示真實結果
            ShowAllRewardWin(), ////////顯示當次滾輪有得到的獎金
            CheckBigWin(), /////////檢查是否滿足bigwin條件
            ShowChangAniAfterGet(), //////秀出拿server假資訊之後的過場動畫
            CheckRetriggerFreeSpin(),
        };
    }

    /// <summary>
    /// Builds a local opening screen before server data: for each column, a strip from the settings
    /// and a random stop from RandomEx.GetInt(0, strip length).
    /// </summary>
    public override System.Collections.IEnumerator GetGameInData()
    {
        var data = new Json();
        data["reel"] = Json.Parse("[]");
        data["slot"] = Json.Parse("[]");
        for (int i = 1; i <= _rollerType1.RollerColumnNum; ++i)
        {
            Json symbol_list = null;
            if (!IsCollectGame)
            {
                symbol_list = Json.Parse(
                    CSSettingsV3.Slot054.WheelClient[1000 + i]["symbol_list"].ToString());
            }
            else
            {
                // Collect strips are offset by five per page: NowCollectPage 0 gives an offset of
                // 5, so column 1 reads WheelClient[1006].
                var page = (((FreeSpinRoller_54)_rollerType1).NowCollectPage + 1) * 5;
                symbol_list = Json.Parse(
                    CSSettingsV3.Collect001.WheelClient[1000 + i + page]["symbol_list"].ToString());
            }

            data["reel"].AddItem(symbol_list);
            data["slot"].AddItem(RandomEx.GetInt(0, symbol_list.Count));
        }

        GameInData = data;
        // The token total restarts with each free game entry.
        AllGetTokenNum = 0;
        yield break;
    }

    public override System.Collections.IEnumerator GetGameRunData()
    {
        CasinoRequest request = null;
        if (!IsCollectGame)
        {
            request = new Slot_FgSpinRequest(_setting.SendServerID);
        }
        else
        {
            request = new Slot54_CollectSpinRequest();
        }

        // On an invalid result GameRunData is left as it was and a network error is reported.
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

    /// <summary>
    /// Wild map keys are symbol ids and values are lists of cell indices. BONUS cells are left as
    /// they are, SE cells become WILD8, and other ids map to 15 + id - 2, e.g. WILD (2) to WILD2
    /// (15) and SS (3) to WILD3 (16).
    /// </summary>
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
                    if (indexInt == (int)MainState_54.SymbolType.BONUS || indexInt == (int)MainState_54.SymbolType.SE)
                    {
                        if (indexInt == (int)MainState_54.SymbolType.SE)
                            TagSlotData[index.Value.IntValue] = (Json)(int)MainState_54.SymbolType.WILD8;
                        continue;
                    }

                    TagSlotData[index.Value.IntValue] = (Json)(15 + indexInt - 2);
                }
            }
        }
    }

    protected override RunState CheckGetMoneyReturnRunState()
    {
        if (this.TagCtData != null)
        {
            return RunState.None;
        }

        // Tokens collected this spin also hold off the base outcome, returning None just as
        // TagCtData does.
        if (((FreeSpinRoller_54) _rollerType1).NowCollectIndex.Count > 0)
        {
            return RunState.None;
        }

        return base.CheckGetMoneyReturnRunState();
    }

    protected override System.Collections.IEnumerator ShowResult()
    {
        // Tokens fly first so the meter updates before payouts; with no win, the rest of the
        // result is skipped.
        yield return ((Roller_54)_rollerType1).FlyToken();
        if (!CheckGetMoney())
        {
            yield return RunState.SkipRun;
        }
        else
        {
            yield return ((Roller_54)_rollerType1).RunWildAni();
            yield return base.ShowResult();
        }
    }

    protected override System.Collections.IEnumerator CheckRetriggerFreeSpin()
    {
        if (!CheckGetFreeSpinData())
            yield break;

        var script = _controller.SlotFreeSpinGetContent.GetComponentInChildren<SlotFreeSpinGetPanel_54>(true);
        var freeData = GameRunData["free"];
        if (this.CommonData.SlotInData["c"] != null)
        {
            // The retrigger token count is the second value of the third free entry, or 0 when
            // free has two entries or fewer, and it is added to AllGetTokenNum.
            var lastToken = GameRunData["free"].Count <= 2 ? 0 : (int)GameRunData["free"][2][1];
            script.CheckOpenCollect(true, lastToken);
            AllGetTokenNum += lastToken;
        }
        else
        {
            script.CheckOpenCollect(false, 0);
        }

        script.CheckPayUp(false, 0);

        RollerBase.RollerMask.SetActive(true);
        yield return ((Roller_54)_rollerType1).ShowSymbolClickAni();
        yield return base.CheckRetriggerFreeSpin();
    }


    /// <summary>
    /// Acts only when hiding: the panel shows the summed tokens when collect data exists and any
    /// were won; otherwise its collect part is closed.
    /// </summary>
    public override void FreeSpinInfoChangeShow(bool show)
    {
        if (show)
            return;
        var script = _controller.SlotFreeSpinGetContent.GetComponentInChildren<SlotFreeSpinGetPanel_54>(true);
        if (this.CommonData.SlotInData["c"] != null && AllGetTokenNum != 0)
        {
            script.CheckOpenCollect(true, AllGetTokenNum);
        }
        else
        {
            script.CheckOpenCollect(false, 0);
        }

        script.CheckPayUp(false, 0);
    }
}
