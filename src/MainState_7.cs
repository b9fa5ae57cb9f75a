/*
 * Runs a base-game spin as a list of coroutine steps over server data, with the layout cast to
 * Roller_7. GetGameRunData sends the spin request with the total bet, and CheckCanRun registers
 * paid and won resources. StopGetGameRunDataAni finds ready-hand reels and starts the controller's
 * stop routine. ShowChangAniBeforGet finds Wild cells, animates them in their columns, rewrites
 * the line data for each wild column and then clears the wild list. SymbolType holds the symbol
 * ids used in the server slot array.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Engine.Resource;

public class MainState_7 : BaseMainState
{
	/// <summary>
	/// Symboles the type.
	///1 Scatter Wild !SA !SB !SC !SD !SE A K Q J 10
	/// </summary>
	public enum SymbolType
	{
		Scatter = 1,
		Wild = 2,
		SA = 3,
		SB = 4,
		SC = 5,
		SD = 6,
		SE = 7,
		A = 8,
		K = 9,
		Q = 10,
		J = 11,
		Num10 = 12
	};

	protected Roller_7 _SpinRoller
	{
		get {
			return (Roller_7)_rollerType1;
		}
	}
	Json CatchSlotData { get; set; }//接中獎直算Data

	protected override void CheckUseFunc()
	{
		// Compared with the free-spin state, this list checks for free spins and resource gains
		// instead of jackpots, retriggers and respins.
		StepAction = new IEnumerator[] { 
            CheckCanRun(),    //判斷滾輪可以跑
            StopGetGameRunDataAni(),//Stop鍵
            ShowChangAniBeforGet(),//盤面表演前
            ShowResult(),//中獎結果(包含中獎線跟中獎動畫)
            ShowAllRewardWin(),//全贏分
            CheckBigWin(),//是否大獎
            ShowChangAniAfterGet(),//盤面表演後
            CheckFreeSpin(),//是否中彩金
            CheckGetResoure()//贏到資源(之後為放開Sping)
        };
	}

	protected override IEnumerator CheckCanRun()
	{
		if (GameRunData == null)
		{
			ResourceList = null;
            ExResourceList = null;
            yield return RunState.StopRun;
		}
        else
        {
            // "ext_get" defaults to an empty array. "pay" is added to the resource manager before
            // the "get" and "ext_get" lists are converted.
            if (GameRunData["ext_get"] == null)
                GameRunData["ext_get"] = Json.Parse("[]");
            ResourceManager.AddResourceItemsFromServer(GameRunData["pay"]);
            ResourceList = ResourceManager.GetResoureItemsFromServer(GameRunData["get"]);
            ExResourceList = ResourceManager.GetResoureItemsFromServer(GameRunData["ext_get"]);
            yield return CoroutineV2.Single(_controller.OnSpin(this)).Start(null);
        }
	}

	public override IEnumerator GetGameInData()
	{
		Json tempData = new Json();
		tempData["reel"] = Json.Parse("[]");
		tempData["slot"] = Json.Parse("[]");

		for (int reelID = 1; reelID <= this._rollerType1.RollerColumnNum; reelID++)
		{
			// Base-game wheels are read from WheelClient entries 1 to 5, not the 1001-based
			// free-spin entries.
			Json symbolList = (Json)Common.Settings.CSSettingsV3.Slot007.WheelClient[reelID]["symbol_list"];
			tempData["reel"].AddItem(symbolList);
			tempData["slot"].AddItem(RandomEx.GetInt(0, symbolList.Count - 1));
		}
	
		this.GameInData = tempData;
		yield break;
	}

    public override IEnumerator GetGameRunData()
    {
		Common.Net.Slot7_SpinRequest request = new Common.Net.Slot7_SpinRequest(CommonData.GetTotalBet(_setting.ID));
        request = new Common.Net.Slot7_SpinRequest(CommonData.GetTotalBet(_setting.ID));
        yield return Common.Net.Internal.CasinoConnector.SendAsync(request);
        Common.Net.CasinoResponse result = request.Result;
        if (result.IsValid)
        {
            GameRunData = result.Data;
        }
        else
        {
            CSMessage.NetError(request.Method, result.Status);
        }
    }

    protected override IEnumerator ShowChangAniBeforGet()
	{
		//由動態變靜態,故清除所有動畫物件
		RollerBase.RemoveAllSymBolAni();
		Json slotData = GameRunData["slot"];
		int useReelIndex = 0;
		List<int> addWildIndex = new List<int>();

		// Each Wild cell records its column, so two Wilds in one column, such as cells 2 and 7,
		// add column 2 twice.
		for (int i = 0; i < slotData.Count; i++)
		{
			if ((int)slotData[i] == (int)SymbolType.Wild)
			{
				// The list is created on the first Wild even when the round has no line data.
				if (_SpinRoller.wildReelIndex == null) {
					_SpinRoller.wildReelIndex = new List<int>();
				}
				useReelIndex = i % _rollerType1.RollerColumnNum;
				addWildIndex.Add(useReelIndex);
			}
		}


		// Animations and list entries happen only when the round has line data, and only the last
		// animation is followed by a 1-second wait.
		if (GameRunData["line"] && addWildIndex!=null && addWildIndex.Count > 0) {
			bool delay = false;
			for (int i = 0; i < addWildIndex.Count; i++)
			{
				if (i < addWildIndex.Count - 1)
				{
                    // Column + 5 is the middle row of that column; for example, column 4 gives
                    // cell 9.
                    CoroutineV2.Single(RollerBase.AddChangeAniObj(addWildIndex[i] + 1 * 5, "1", (int)SymbolType.Wild)).Start(null);
                }
				else
				{
					
					delay = true;
                    CoroutineV2.Single(RollerBase.AddChangeAniObj(addWildIndex[i] + 1 * 5, "1", (int)SymbolType.Wild)).Start(null);
                }

				_SpinRoller.wildReelIndex.Add(addWildIndex[i]);
			}

			if (delay)
				yield return CoroutineV2.WaitTime(1.0f).Start(null);
		}


		if (GameRunData["line"] && _SpinRoller.wildReelIndex!=null) {
			for (int i = 0; i < _SpinRoller.wildReelIndex.Count; i++) {
				// Line data is rewritten once for each recorded column, with each pass feeding the
				// next.
				GameRunData["line"] = _SpinRoller.getChangeLineData (_SpinRoller.wildReelIndex [i], GameRunData ["line"]);
			}
		}

		// The list is cleared after use, so the next stop step starts without this round's wild
		// columns.
		_SpinRoller.wildReelIndex = null;
		yield return CheckGetMoneyReturnRunState();
	}

    protected override IEnumerator StopGetGameRunDataAni()
    {
		CatchSlotData = GameRunData["slot"];
		// Wild columns, when present, are overlaid on CatchSlotData first, so the ready-hand
		// lookup and OnStop both receive the overlaid board.
		if (GameRunData["line"] && _SpinRoller.wildReelIndex !=null && _SpinRoller.wildReelIndex.Count>0) {
			for (int i = 0; i < _SpinRoller.wildReelIndex.Count; i++)
			{
				CatchSlotData = _SpinRoller.getChangeSlotData(_SpinRoller.wildReelIndex[i], CatchSlotData, (int)SymbolType.Wild);
			}
		}
		ReadyHandData = CommonData.FindSymbolOnRoller(RollerBase.RollerData, CatchSlotData, _rollerType1.ReadyHandSymbolType);
		ReadyHandData = FindReadyHandReel(ReadyHandData);
        // Ready-hand data reaches OnStop unless stop was pressed outside free-spin mode.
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
        // A Wild anywhere on the board turns off ready-hand for every reel by returning 0.
        for (int i = 0; i < CatchSlotData.Count; i++)
        {
            if ((int)CatchSlotData[i] == (int)SymbolType.Wild)
            {
                return 0;
            }
        }

        int result = _rollerType1.WillShowReadyHandSymbolMaximum[reelIndex - 1];
        return result;
    }

    protected override IEnumerator CheckFreeSpin()
    {
        var freeData = GameRunData["free"];
        // Sound 7133 plays only when the server reports free spins, and it plays before the base
        // handling.
        if (freeData == null)
            yield break;
        SlotController.SlotSoundPool.Play(7133);
        yield return CoroutineV2.Single(base.CheckFreeSpin()).Start(null);
    }
}
