/*
 * Runs one spin round for this slot game. It seeds the idle reels from client reel strips, asks
 * the server for a spin result and then runs an ordered chain of coroutine steps. Those steps
 * reveal wilds, pay line, way and scatter wins, and enter free spins. The "slot" array in
 * GameRunData is a flat grid, so index % RollerColumnNum gives the reel and index /
 * RollerColumnNum gives the row. Wild animations live in Roller_11, keyed by reel; this class
 * picks which cell of each reel shows one and prunes stale entries first.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Common.Net;
using UI;
using UnityEngine;
using Common.Net.Internal;
using Common.Audio;

public class MainState_11: BaseMainState
{
	public enum SymbolType
	{
		Free = 1,
		WILD = 2,
		SA =3,
		SB,
		SC,
		SD,
		SE,
		A,
		K,
		Q,
		J,
		WILD_2,
		WILD_3,
		WILD_4
	}
	
	public enum Enum_SlotEffectType
	{
		MainStateGirl = 2,
		FreeSpinGirl = 3,
		WildPushEffect,
		PresentAnim
	}
	
	/// <summary>
	/// Order matters: IsSymbolWildAndHaveAnim checks only the first and last entries (WILD and
	/// WILD_4), while IsSymbolWild accepts all four.
	/// </summary>
	public List<int> WildIdList = new List<int>{(int)SymbolType.WILD,(int)SymbolType.WILD_2,(int)SymbolType.WILD_3,(int)SymbolType.WILD_4};
	
	protected Roller_11 _slotRoller
	{
		get
		{
			return (Roller_11)_rollerType1;
		}
	}

	protected override void CheckUseFunc()
	{
		// Sets the step order for a spin. Each entry is an iterator that has been created but not
		// started, so none of its body runs until it is iterated.
		StepAction = new IEnumerator[] { 
			CheckCanRun(),
			StopGetGameRunDataAni(), 
			ShowChangAniBeforGet(),
			ShowResult(),
			ShowAllRewardWin(),
			CheckBigWin(), 
			ShowChangAniAfterGet(),
			CheckFreeSpin(),
			CheckGetResoure()
		};
	}

	public override IEnumerator GetGameInData()
	{
		Json gameInData = new Json();
		gameInData["reel"] = Json.Parse("[]");
		gameInData["slot"] = Json.Parse("[]");
		// Reel settings are indexed from 1, so the loop covers 1 to RollerColumnNum inclusive,
		// giving each reel its strip and a random start position.
		for (int reelIndex = 1; reelIndex <= _rollerType1.RollerColumnNum; reelIndex++)
		{
			Json reelData = (Json)Common.Settings.CSSettingsV3.Slot011.WheelClient[reelIndex]["symbol_list"];
			gameInData["reel"].AddItem(HandleClientReelContinuousPic(reelData,new []{ (int)SymbolType.WILD}));
			gameInData["slot"].AddItem(RandomEx.GetInt(0, reelData.Count-1));
		}
		GameInData = gameInData;
		yield break;
	}

	public override IEnumerator GetGameRunData()
	{
		// The bet sent is the total bet for this setting's ID. On an invalid response GameRunData
		// is left as it was and only a network error is reported.
		Slot11_SpinRequest request = new Slot11_SpinRequest(CommonData.GetTotalBet(_setting.ID));
		yield return EngineU5.NetManagerV2.NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(request);
		
		CasinoResponse response = request.Result;
		if (response.IsValid)
		{
			GameRunData = response.Data; 
		}
		else
		{
			CSMessage.NetError(request.Method, response.Status, string.Empty);
		}
	}

	protected override void HandleGameRunData()
	{
		// Only the WILD id is passed to the continuous-picture handling of the server grid.
		GameRunData["slot"] = HandleServerReelContinuousPic(GameRunData["slot"],new []{ (int)SymbolType.WILD});
	}

	protected override IEnumerator CheckCanRun()
	{
		// Drops wild animation entries whose objects were destroyed, before the base checks run.
		_slotRoller.ArrangeWildAnimMap();
		yield return base.CheckCanRun();
	}
	
	#region rewardAnim
	protected override IEnumerator ShowChangAniBeforGet()
	{
		if (!GameRunData.ContainsKey("slot"))
		{
			yield break;
		}

		// Maps a reel index to the slot index whose wild animation will be shown on that reel.
		var wildIndexMap = new Dictionary<int,int>();
		if (GameRunData.ContainsKey("line"))
		{
			foreach (KeyValuePair<string, Json> eachResult in GameRunData["line"])
			{
				GetWildIndexInLineData(eachResult.Value,ref wildIndexMap);
			}
		}
		
		if(GameRunData.ContainsKey("free"))
		{
			GetWildIndexInLineData(GameRunData["free"],ref wildIndexMap);
		}
		
		if (wildIndexMap.ExDoesHaveContents())
		{
			
			// Iterates a copy because values in wildIndexMap are reassigned inside the loop.
			Dictionary<int, int> copyMap = wildIndexMap.DeepClone();
			foreach (KeyValuePair<int, int> eachIndex in copyMap)
			{
				int symbolId = GameRunData["slot"][eachIndex.Value].IntValue;
				if (IsSymbolWildAndHaveAnim(symbolId))
				{
					continue;
				}
				//重新篩選表演符號
				List<int> indexInSpecificReel = GetIndexInSpecificReel(eachIndex.Key);
				// If the chosen cell holds a wild with no animation of its own (WILD_2 or WILD_3),
				// the first WILD or WILD_4 cell in the same reel replaces it. For example, the
				// candidates on reel 2 are 2, 7, 12 and 17.
				foreach (int eachIndexInReel in indexInSpecificReel)
				{
					if (eachIndex.Value != eachIndexInReel)
					{
						symbolId = GameRunData["slot"][eachIndexInReel].IntValue;
						if (IsSymbolWildAndHaveAnim(symbolId))
						{
							wildIndexMap[eachIndex.Key] =  eachIndexInReel;
							break;
						}	
					}
				}
			
			}
		}
	
		_slotRoller.ArrangeWildAnimMap();
		foreach (int eachSymbolIndex in wildIndexMap.Values)
		{
			// The roller creates at most one wild animation per reel and skips other wild ids.
			CoroutineV2.Single(_slotRoller.AddChangeAniObj(eachSymbolIndex,"2")).Start(_slotRoller);
		}

		yield return CheckGetMoneyReturnRunState();
	}

	protected override IEnumerator CheckFreeSpin()
	{
		var freeData = GameRunData["free"];
		if (!CheckGetFreeSpinData())
		{
			yield break;
		}
		
		RollerBase.RollerMask.SetActive(true);
		
		// Puts the roller into scatter mode so wild animations in the trigger cells loop instead
		// of playing once.
		_slotRoller.PreareShowWildAnim(Roller_11.Enum_LineWinType.AllScatterWin);
		SlotController.SlotSoundPool.Play(11135);	
		// freeData[0] holds the trigger cell indices; freeData[1], used below, is the number of
		// free spins.
		_slotRoller.ShowSymBolAni(freeData[0]);
        yield return CoroutineV2.WaitTime(2f).Start();
		
		yield return CoroutineV2.Single(BeforFreeSpinAni()).Start();
        
        CSAudio.StopMusic();
		
		yield return CoroutineV2.Single(_controller.OnFreeSpin((int)freeData[1],string.Empty)).Start();
		// Clears symbol animations only after the free-spin coroutine has finished.
		RollerBase.RemoveAllSymBolAni();
	}

	private void GetWildIndexInLineData(Json eachResult, ref Dictionary<int, int> wildIndexMap)
	{
		// eachResult[0] lists the slot indices of one win, and only wild cells among them are
		// recorded.
		foreach (Json eachCoor in eachResult[0].Values)
		{
			int symbolId = (int)GameRunData["slot"][eachCoor.IntValue];
			if (!IsSymbolWild(symbolId))
			{
				continue;
			}

			int reelIndex = eachCoor.IntValue % _slotRoller.RollerColumnNum;
			if (!wildIndexMap.ContainsKey(reelIndex))
			{
				wildIndexMap.Add(reelIndex, -1);
			}

			// A stored WILD or WILD_4 cell is kept; any other stored value is replaced by the
			// current wild cell, so a WILD_2 is overwritten by a later wild on the same reel.
			if (!IsSymbolWildAndHaveAnim((int)GameRunData["slot"][wildIndexMap[reelIndex]]))
			{
				wildIndexMap[reelIndex] = eachCoor.IntValue;
			}
		}
	}

	public bool IsSymbolWildAndHaveAnim(int symbolID)
	{
		return symbolID == WildIdList[0] || symbolID == WildIdList[WildIdList.Count - 1];
	}
	
	public bool IsSymbolWild(int symbolID)
	{
		return WildIdList.Contains(symbolID);
	}

	public bool IsReelHaveHandSymbol(int reelIndex)
	{
		int symbolId = 0;
		// Scans every cell of the reel and returns true at the first Free or wild symbol.
		foreach (int eachSymbolIndex in GetIndexInSpecificReel(reelIndex))
		{
			symbolId = GameRunData["slot"][eachSymbolIndex].IntValue;
			if (_slotRoller.ReadyHandSymbolType.Contains(symbolId))
			{
				return true;
			}
		}

		return false;
	}

	public List<int> GetIndexInSpecificReel(int reelIndex)
	{
		var result = new List<int>();
		// Walks the flat grid and keeps cells whose column matches. On the 4x5 layout reel 2
		// yields 2, 7, 12 and 17, and the loop stops once RollerRowNum cells are found.
		for (int allSymbolIndex = 0, count = _slotRoller.RollerRowNum* _slotRoller.RollerColumnNum; allSymbolIndex < count; allSymbolIndex++)
		{
			int curReelIndex = allSymbolIndex % _slotRoller.RollerColumnNum;
			if(curReelIndex != reelIndex) continue;
			
			result.Add(allSymbolIndex);
			if (result.Count == _slotRoller.RollerRowNum)
			{
				break;
			}
		}

		return result;
	}
	

	protected override IEnumerator ShowAllRewardWin()
	{
		// A group is skipped when its entry is null. Line entries carry their payout at index 2;
		// way and scatter entries carry it at index 1.
		Json data = GameRunData["line"];
		double money = 0;
		if (data != null)
		{
			RollerBase.RollerMask.SetActive(true);

			foreach (KeyValuePair<string, Json> eachResult in data)
			{
				money += eachResult.Value[2];
			}

			JoinWinMoney(money);
			yield return CoroutineV2.Single(CheckAndPlayWinAnimation(money)).Start(this);
			SlotController.SlotSoundPool.Play(SlotCommonData.GetSoundStartId(_setting.ID, SlotDefaultSound.AllLineWin));	
			yield return CoroutineV2.Single(RollerBase.AllLineWin(data, money)).Start();
		}
		
		data = GameRunData["way"];
		money = 0;
		if (data != null)
		{
			RollerBase.RollerMask.SetActive(true);

			foreach (KeyValuePair<string, Json> eachResult in data)
			{
				money += eachResult.Value[1];
			}

			JoinWinMoney(money);
			SlotController.SlotSoundPool.Play(SlotCommonData.GetSoundStartId(_setting.ID, SlotDefaultSound.AllLineWin));	
			
			yield return CoroutineV2.Single(RollerBase.AllWayWin(data, money)).Start();
		}

		data = GameRunData["scatter"];
		money = 0;
		if (data != null)
		{
			RollerBase.RollerMask.SetActive(true);
			foreach (KeyValuePair<string, Json> eachResult in data)
			{
				money += eachResult.Value[1];
			}

			JoinWinMoney(money);
			// Scatter wins always use the big-win animation, whatever the amount.
			yield return CoroutineV2.Single(CheckAndPlayWinAnimation(money,true)).Start(this);
			SlotController.SlotSoundPool.Play(SlotCommonData.GetSoundStartId(_setting.ID, SlotDefaultSound.AllLineWin));	

			yield return CoroutineV2.Single(RollerBase.AllScatterWin(data, money)).Start();
		}
	}
	
	private IEnumerator CheckAndPlayWinAnimation(double money, bool forcePlayBigWin = false)
	{
		IntractWithAnimator.Enum_AnimTiming timing = IntractWithAnimator.Enum_AnimTiming.BigWin;
		if (!forcePlayBigWin)
		{
			// The multiple is payout over total bet, floored. With a bet of 50, a payout of 480
			// gives 9 and the small-win animation, while 500 gives 10 and the big win.
			int winMultiple = Mathf.FloorToInt((float)(money / CommonData.GetTotalBet(_setting.ID)));
			if (winMultiple < 10)
			{
				timing = IntractWithAnimator.Enum_AnimTiming.Win;
			}
		}

		float waitStartTime = timing == IntractWithAnimator.Enum_AnimTiming.BigWin ? 0 : 0;
		// The animation is started without being awaited; only a big win adds a 0.5 second pause
		// before the caller continues.
		CoroutineV2.Single(_slotRoller.IntractAnim.PlayMainGameAnim(timing,waitStartTime)).Start(this);

		if (timing == IntractWithAnimator.Enum_AnimTiming.BigWin)
		{
			yield return new WaitForSeconds(0.5f);
		}
	}
	#endregion
}
