/*
 * Runs a respin round inside free spins, reusing the free-spin roller and its wild-column list.
 * GetGameRunData fetches the result; when lines are paid and no further respin follows, it
 * rewrites them for every wild column collected so far. ShowChangAniBeforGet appends the columns
 * named in the respin block, animates them and rewrites the lines, or drops the list when there is
 * no respin block. StopGetGameRunDataAni and GetReelReadyHandSymbolMaxNum behave as in the
 * free-spin state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using Engine.Resource;

public class ReSpinState_7 : BaseReSpinState
{

	protected FreeSpinRoller_7 _freeSpinRoller
	{
		get {
			return (FreeSpinRoller_7)_rollerType1;
		}
	}
	Json CatchSlotData { get; set; }//接中獎直算Data

	protected override void CheckUseFunc()
	{
		// A shorter list than the free-spin state: it has no jackpot, free-spin or resource steps
		// and ends with the respin retrigger check.
		StepAction = new IEnumerator[] { 
            CheckCanRun(),//判斷滾輪可以跑
            StopGetGameRunDataAni(),//Stop鍵
            ShowChangAniBeforGet(),//盤面表演前
            ShowResult(),//中獎結果(包含中獎線跟中獎動畫)
            ShowAllRewardWin(),//全贏分
            CheckBigWin(),//是否大獎
            CheckRetriggerReSpin(),//是否中ReSpin
        };
	}

	protected override IEnumerator CheckCanRun()
	{
        // Round winnings are reset to zero before the new result is read.
        OneSpinWinMoney = 0;
        if (GameRunData == null)
		{
			ResourceList = null;
			yield return RunState.StopRun;
		}
		else
		{

			if (GameRunData["get"] == null)
				GameRunData["get"] = Json.Parse("[]");
			ResourceList = ResourceManager.GetResoureItemsFromServer(GameRunData["get"]);
			yield return CoroutineV2.Single(_controller.OnSpin(this)).Start(null);
		}
	}

    public override IEnumerator GetGameRunData()
    {
		Common.Net.Slot7_FgSpinRequest request = new Common.Net.Slot7_FgSpinRequest();
        yield return Common.Net.Internal.CasinoConnector.SendAsync(request);
        Common.Net.CasinoResponse result = request.Result;
        if (result.IsValid)
        {
            GameRunData = result.Data;
            // A round with paid lines but no "respin" block has its lines rewritten here for every
            // wild column collected by earlier rounds.
            if (GameRunData["line"] && !GameRunData["respin"])
            {
                //Mr.Walker ,要累計線變BUG
                for (int i = 0; i < _freeSpinRoller.wildReelIndex.Count; i++)
                {
                    GameRunData["line"] = _freeSpinRoller.getChangeLineData(_freeSpinRoller.wildReelIndex[i], GameRunData["line"]);
                }
            }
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
		Json reSpinData = GameRunData ["respin"];
		List<int> addWildIndex = new List<int>();
		if (reSpinData != null) {
			//記下spin 的wild數量
			int wildLength = reSpinData [0].Count;
			int useReelIndex = 0;
			for (int i = 0; i < wildLength; i++) {
				// The cell index modulo the column count gives the column; for example, cell 9
				// gives column 4.
				useReelIndex = (int)reSpinData[0][i] % _rollerType1.RollerColumnNum;
				addWildIndex.Add (useReelIndex);
			}  

			if (addWildIndex!=null && addWildIndex.Count > 0) {
                bool delay = false;
				for (int i = 0; i < addWildIndex.Count; i++) {
                    if (i < addWildIndex.Count - 1)
                    {
                        // Symbol id 2 is Wild. The animation goes to column + 5, the middle row,
                        // and only the last one is followed by a 0.5-second wait.
                        CoroutineV2.Single(RollerBase.AddChangeAniObj(addWildIndex[i] + 1 * 5, "1", 2)).Start(null);
                    }
                    else
                    {
						delay = true;
                        CoroutineV2.Single(RollerBase.AddChangeAniObj(addWildIndex[i] + 1 * 5, "1", 2)).Start(null);
                    }

					// Columns are appended rather than replaced, so columns from earlier respins
					// stay in the list.
					_freeSpinRoller.wildReelIndex.Add (addWildIndex [i]);
				}

				if(delay)
					yield return CoroutineV2.WaitTime(0.5f).Start(null);
			}


			//有多個Mr.Walker ,要累計線變BUG
			if (GameRunData ["line"]) {
				for (int i = 0; i < _freeSpinRoller.wildReelIndex.Count; i++) {
					GameRunData ["line"] = _freeSpinRoller.getChangeLineData (_freeSpinRoller.wildReelIndex [i], GameRunData ["line"]);
				}
			}

		} else {
			// With no respin block, the list becomes null, so the stop step skips the Wild
			// overlay.
			_freeSpinRoller.wildReelIndex =null;
		}

		yield return CheckGetMoneyReturnRunState ();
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
        // A Wild anywhere on the board returns 0 for every reel.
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
}
