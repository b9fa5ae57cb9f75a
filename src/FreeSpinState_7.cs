/*
 * Runs one free-spin round as a list of coroutine steps over server data, with the layout cast to
 * FreeSpinRoller_7. GetGameRunData fetches the result and starts a fresh wild-column list when a
 * respin block is present. ShowChangAniBeforGet fills that list from the respin cell indices,
 * plays the Wild change animations and rewrites the line data for each wild column.
 * StopGetGameRunDataAni reads the same list, finds ready-hand reels from the raw slot data and
 * passes them to the controller's stop routine. CatchSlotData holds the slot array for
 * GetReelReadyHandSymbolMaxNum.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using Engine.Resource;

public class FreeSpinState_7 : BaseFreeSpinState
{
    protected FreeSpinRoller_7 _freeSpinRoller
    {
        get
        {
            return (FreeSpinRoller_7)_rollerType1;
        }
    }
    Json CatchSlotData { get; set; }//接中獎直算Data
    public override void SetData(SlotController controller, BaseSlotSetting setting, BaseGameUI gameBase)
    {
        base.SetData(controller, setting, gameBase);
        // The spin cap is setting 1002 times (setting 1003 plus one). For example, values 2 and 3
        // give 2 * 4 = 8, truncated to int.
        SpinLimitRound = (int)(Common.Settings.CSSettingsV3.SlotFixedBvalue(this._setting.ID, 1002) * (Common.Settings.CSSettingsV3.SlotFixedBvalue(this._setting.ID, 1003) + 1));
    }
    protected override void CheckUseFunc()
    {
        // Unlike the base game, this list includes the jackpot, free-spin retrigger and respin
        // checks, and it has no resource-gain step.
        StepAction = new IEnumerator[] { 
            CheckCanRun(),    //判斷滾輪可以跑
            StopGetGameRunDataAni(),//Stop鍵
            ShowChangAniBeforGet(),//盤面表演前
            ShowResult(),//中獎結果(包含中獎線跟中獎動畫)
            CheckJp(),//是否中獎Jp
            ShowAllRewardWin(),//全贏分
            CheckBigWin(),//是否大獎
            ShowChangAniAfterGet(),//盤面表演後
            CheckRetriggerFreeSpin(),//是否獲得FreeGame
            CheckReSpin(),//是否中ReSpin
        };
    }
    protected override IEnumerator CheckCanRun()
    {
        OneSpinWinMoney = 0;
        // With no server result, the reward list is cleared and StopRun is yielded instead of
        // starting the spin.
        if (GameRunData == null)
        {
            ResourceList = null;
            yield return RunState.StopRun;
        }
        else
        {
            // "get" is forced to be an array so the resource conversion always receives a list.
            if (GameRunData["get"] == null)
                GameRunData["get"] = Json.Parse("[]");
            ResourceList = ResourceManager.GetResoureItemsFromServer(GameRunData["get"]);
            yield return CoroutineV2.Single(_controller.OnSpin(this)).Start(null);
        }
    }
    public override IEnumerator GetGameInData()
    {
        Json tempData = new Json();
        tempData["reel"] = Json.Parse("[]");
        tempData["slot"] = Json.Parse("[]");
        // reelID is 1-based, so the free-spin wheels are WheelClient entries 1001 to 1005. Each
        // reel gets a random start position.
        for (int reelID = 1; reelID <= this._freeSpinRoller.RollerColumnNum; reelID++)
        {
            Json symbolList = (Json)Common.Settings.CSSettingsV3.Slot007.WheelClient[1000 + reelID]["symbol_list"];
            tempData["reel"].AddItem(symbolList);
            tempData["slot"].AddItem(RandomEx.GetInt(0, symbolList.Count - 1));
        }
        this.GameInData = tempData;
        yield break;
    }

    public override IEnumerator GetGameRunData()
    {
		Common.Net.Slot7_FgSpinRequest request = new Common.Net.Slot7_FgSpinRequest();
        yield return Common.Net.Internal.CasinoConnector.SendAsync(request);
        Common.Net.CasinoResponse result = request.Result;
        if (result.IsValid)
        {
            GameRunData = result.Data;
            // A respin block means ShowChangAniBeforGet will append wild columns, so an empty list
            // is created for it here.
            Json addWildData = GameRunData["respin"];
            if (addWildData)
               _freeSpinRoller.wildReelIndex = new List<int>();
        }
        else
        {
            CSMessage.NetError(request.Method, result.Status);
        }
    }
    protected override IEnumerator ShowChangAniBeforGet()
    {
        RollerBase.RemoveAllSymBolAni();
        Json reSpinData = GameRunData["respin"];
        List<int> addWildIndex = new List<int>();

        if (reSpinData != null)
        {
            int wildLength = reSpinData[0].Count;
            int useReelIndex = 0;
            for (int i = 0; i < wildLength; i++)
            {
                // respin[0] holds cell indices, and taking them modulo the column count gives the
                // 0-based column; for example, cell 12 % 5 = 2.
                useReelIndex = (int)reSpinData[0][i] % _rollerType1.RollerColumnNum;
                addWildIndex.Add(useReelIndex);
            }

            if (addWildIndex != null && addWildIndex.Count > 0)
            {
                bool delay = false;
                for (int i = 0; i < addWildIndex.Count; i++)
                {
                    if (i < addWildIndex.Count - 1)
                    {
                        // The target is column + 5, the middle row of that column (column 2 gives
                        // cell 7). All animations start at once, and only the last one is followed
                        // by a 1-second wait.
                        CoroutineV2.Single(RollerBase.AddChangeAniObj(addWildIndex[i] + 1 * 5, "1", (int)MainState_7.SymbolType.Wild)).Start(null);
                    }
                    else
                    {
                        delay = true;
                        CoroutineV2.Single(RollerBase.AddChangeAniObj(addWildIndex[i] + 1 * 5, "1", (int)MainState_7.SymbolType.Wild)).Start(null);
                    }
                    _freeSpinRoller.wildReelIndex.Add(addWildIndex[i]);
                }
                if (delay)
                    yield return CoroutineV2.WaitTime(1.0f).Start(null);
            }


            //有多個Mr.Walker ,要累計線變BUG
            if (GameRunData["line"])
            {
                for (int i = 0; i < _freeSpinRoller.wildReelIndex.Count; i++)
                {
                    // Each wild column rewrites the line data in turn, so several columns apply
                    // cumulatively.
                    GameRunData["line"] = _freeSpinRoller.getChangeLineData(_freeSpinRoller.wildReelIndex[i], GameRunData["line"]);
                }
            }

        }
        else
        {
            // With no respin block, the wild list is dropped, so the next stop step skips the Wild
            // overlay.
            _freeSpinRoller.wildReelIndex = null;
        }

        yield return CheckGetMoneyReturnRunState();
    }


    protected override IEnumerator StopGetGameRunDataAni()
    {
		CatchSlotData = GameRunData["slot"];
		Json readHandData = Json.Parse ((string)new Json (GameRunData["slot"]));
		if (_freeSpinRoller.wildReelIndex !=null && _freeSpinRoller.wildReelIndex.Count>0) {
			for (int i = 0; i < _freeSpinRoller.wildReelIndex.Count; i++)
			{
				readHandData = _freeSpinRoller.getChangeSlotData(_freeSpinRoller.wildReelIndex[i],readHandData, (int)MainState_7.SymbolType.Wild);
			}
		}

		// Ready-hand reels are found in CatchSlotData, the server slot array, and then filtered by
		// FindReadyHandReel.
		ReadyHandData = CommonData.FindSymbolOnRoller(RollerBase.RollerData, CatchSlotData, _rollerType1.ReadyHandSymbolType);
		ReadyHandData = FindReadyHandReel(ReadyHandData);
		// Ready-hand data reaches OnStop unless the player pressed stop outside free-spin mode.
		if (!_controller.IsClickStop || TypeGame == GameType.FREESPIN)
		{
			if (ReadyHandData.Count != 0)
			{
				yield return CoroutineV2.Single(_controller.OnStop(this, CatchSlotData, ReadyHandData)).Start(null);
			}
			else
			{
				yield return CoroutineV2.Single(_controller.OnStop(this, CatchSlotData, null)).Start(null);
			}
		}
		else
		{
			yield return CoroutineV2.Single(_controller.OnStop(this, CatchSlotData, null)).Start(null);
		}
    }
    protected override int GetReelReadyHandSymbolMaxNum(int reelIndex)
    {
        // A Wild anywhere on the board returns 0 for every reel; otherwise the configured maximum
        // for the 1-based reel is returned.
        for (int i = 0; i < CatchSlotData.Count; i++)
        {
            if ((int)CatchSlotData[i] == (int)MainState_7.SymbolType.Wild)
            {
                return 0;
            }
        }

        int result = _rollerType1.WillShowReadyHandSymbolMaximum[reelIndex - 1];
        return result;
    }
    protected override IEnumerator CheckRetriggerFreeSpin()
    {
        var freeData = GameRunData["free"];
        // Without a "free" block, there is no sound and the base retrigger check is skipped.
        if (freeData == null)
            yield break;
        SlotController.SlotSoundPool.Play(7133);
        yield return CoroutineV2.Single(base.CheckRetriggerFreeSpin()).Start(null);
    }
}
