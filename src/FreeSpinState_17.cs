/*
 * Runs each free spin for this slot: it fetches a spin result from the server, marks
 * star-collecting cells by shifting their symbol ids into the _SS range, and then walks a fixed
 * list of steps. The steps go from start checks through star collection, win display and big-win
 * checks to retrigger. FreeSpinRoller_17 animates and counts the star cells before wins are shown,
 * and collection stops once STAR_MAX is reached. Line, combination and scatter wins are summed
 * into the spin total, and a new free-spin award hands control to the controller.
 */
using System;
using DG.Tweening;
using Engine.Resource;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Common;
using Common.Audio;
using Common.Net;
using Common.Net.Internal;
using Common.Settings;
using EngineU5.NetManagerV2;
using UnityEngine;

public class FreeSpinState_17 : BaseFreeSpinState
{

	/// <summary>
	/// Ids run from 1 to 30 for the base symbols and from 31 to 60 for the _SS variants in the same
	/// order, so adding 30 turns a symbol into its _SS form, e.g. SCATTER 2 becomes SCATTER_SS 32.
	/// </summary>
	public enum SymbolType
	{
		JACKPOT = 1,
		SCATTER,
		BIG,
		BONUS,
		FREE,
		WILD,
		SA,
		SB,
		SC,
		SD,
		SE,
		A,
		K,
		Q,
		J,
		Num_10,
		Num_9,
		MONEY_1,
		MONEY_2,
		MONEY_3,
		MONEY_4,
		MONEY_5,
		MONEY_6,
		MONEY_7,
		MONEY_8,
		MONEY_9,
		MONEY_10,
		MONEY_11,
		MONEY_12,
		MONEY_13,

		JACKPOT_SS, // 31
		SCATTER_SS,
		BIG_SS,
		BONUS_SS,
		FREE_SS,
		WILD_SS,
		SA_SS,
		SB_SS,
		SC_SS,
		SD_SS,
		SE_SS,
		A_SS,
		K_SS,
		Q_SS,
		J_SS,
		Num_10_SS,
		Num_9_SS,
		MONEY_1_SS,
		MONEY_2_SS,
		MONEY_3_SS,
		MONEY_4_SS,
		MONEY_5_SS,
		MONEY_6_SS,
		MONEY_7_SS,
		MONEY_8_SS,
		MONEY_9_SS,
		MONEY_10_SS,
		MONEY_11_SS,
		MONEY_12_SS,
		MONEY_13_SS
	}

	/// <summary>
	/// 財神替換選項
	/// </summary>
	public Dictionary<string, string> WildData;

	/// <summary>
	/// 星星上限
	/// </summary>
	private readonly int STAR_MAX = 15;

	/// <summary>
	/// Casts the base roller, so the roller in use must be a FreeSpinRoller_17, or the cast throws
	/// InvalidCastException.
	/// </summary>
	protected FreeSpinRoller_17 _freeSpinRoller { get { return (FreeSpinRoller_17)_rollerType1; } }

	public override void SetData(SlotController controller, BaseSlotSetting setting, BaseGameUI gameBase)
	{
		base.SetData(controller, setting, gameBase);

		// The spin-round limit comes from settings key 1104 of this slot.
		SpinLimitRound = (int)CSSettingsV3.SlotFixedBvalue(_setting.ID, 1104);
		
	}

	protected override void CheckUseFunc()
	{

		// Steps run in this order, so the star animations in ShowChangAniBeforGet finish after the
		// spin and before any win is shown.
		StepAction = new IEnumerator[]
			{
				CheckCanRun(),
				StopGetGameRunDataAni(),
				ShowChangAniBeforGet(),
				ShowResult(),
				ShowAllRewardWin(),
				CheckBigWin(),
				ShowChangAniAfterGet(),
				CheckRetriggerFreeSpin()
			};
	}

	public override IEnumerator GetGameInData()
	{
		Json result = new Json();
		result["reel"] = Json.Parse("[]");
		result["slot"] = Json.Parse("[]");

		// Builds the opening screen locally with no server call: for each column it reads the reel
		// strip from WheelClient entry 1000+column and picks a random start position on it.
		for (int i = 1; i <= _rollerType1.RollerColumnNum; i++)
		{
			Json reel = (Json)CSSettingsV3.Slot017.WheelClient[1000 + i]["symbol_list"];
			result["reel"].AddItem(reel);
			result["slot"].AddItem(RandomEx.GetInt(0, reel.Count));
		}

		GameInData = result;
		yield break;
	}

	public override IEnumerator GetGameRunData()
	{
		Slot17_FgSpinRequest request = new Slot17_FgSpinRequest();
		yield return NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(request);
		CasinoResponse result = request.Result;
		// On failure only an error is reported and GameRunData is not set here; CheckCanRun stops
		// the run when it finds GameRunData null.
		if (result.IsValid)
		{
			GameRunData = ResetResult(result.Data);
		}
		else
		{
			CSMessage.NetError(request.Method, result.Status, string.Empty);
		}

	}

	private Json ResetResult(Json result)
	{
		// Star holds indices into the flat slot array, and each listed cell gets 30 added to
		// become its _SS variant, e.g. FREE (5) at cell 7 becomes FREE_SS (35); without star the
		// slot list is returned as received.
		Json star = result["star"];
		Json slot = result["slot"];
		if (star)
		{
			for (int i = 0; i < star.Count; i++)
			{
				slot[(int)star[i]] = (Json)((int)slot[(int)star[i]] + 30);
			}
		}
		result["slot"] = slot;
		return result;
	}

	private int CheckALWShowNum()
	{
		return (int)CSSettingsV3.SlotFixedBvalue(_setting.ID, 1312);
	}

	protected override IEnumerator ShowChangAniBeforGet()
	{
		Json data = GameRunData["star"];
		// Skipped once 15 stars are held, so star cells keep their _SS symbols and no collection
		// plays.
		if (data != null && _freeSpinRoller.totalStar < STAR_MAX)
		{
			Json ChangeIdx = Json.Parse(@"[]");

			int idx = 0;
			for (int i = 0; i < data.Count; i++)
			{
				idx = (int)data[i];

				CoroutineV2.Single(_freeSpinRoller.showCurSymbolAni(idx, "1")).Start(_freeSpinRoller);
				
				Debug.Log("ShowChangAniBeforGet1:" +(string) GameRunData["slot"]+ " " +idx);
			}
			// After the loop idx is the last star cell, so the value passed is that cell's symbol
			// shifted back by 30 to its base id.
			changeSlotData(data, ((int)GameRunData["slot"][idx] - 30).ToString());
			Debug.Log(GameRunData["slot"]);

			// Waits 0.8 s for the symbol animations, starts the star flights, then restores normal
			// sprites on the star cells and waits 1.1 s for the flights and the multiplier update.
			yield return new WaitForSeconds(0.8f);

			CoroutineV2.Single(_freeSpinRoller.ShowGetStarAni(data)).Start(null);
			yield return new WaitForSeconds(0.03f);
			_freeSpinRoller.RemoveAllSymBolAni();
			for (int i = 0; i < data.Count; i++)
			{
				idx = (int)data[i];
				_freeSpinRoller.ReSetSymbolSprit(idx);
				
			}
			yield return new WaitForSeconds(1.1f);
		}

		yield return CheckGetMoneyReturnRunState();

	}

	protected override bool CheckGetMoney()
	{

		// Any line, combination, way, scatter or bonus data, a free-spin award or a jackpot counts
		// as money won.
		if (GameRunData["line"] != null || GameRunData["combin"] != null || GameRunData["way"] != null
			|| GameRunData["scatter"] != null || CheckGetFreeSpinData() || GameRunData["bonus"] != null
			|| GameRunData["jp"] != null)
		{
			return true;
		}
		
		return false;
	}

	protected override IEnumerator CheckCanRun()
	{
		OneSpinWinMoney = 0;

		// A null result, as left by a failed request, stops the run with no resources.
		if (GameRunData == null)
		{
			ResourceList = null;
			yield return RunState.StopRun;
			yield break;
		}

		// Ensures get is an array so the resource lookup always receives a list.
		if (GameRunData["get"] == null)
		{
			GameRunData["get"] = Json.Parse("[]");
		}

		ResourceList = Engine.Resource.ResourceManager.GetResoureItemsFromServer(GameRunData["get"]);

		// The hat switches 0.3 s after the spin starts, using the hat id from the result.
		TimerEx.Countdown(this, 0.3f).OnCompleted(ShowSwitchHat).Start();
		
		yield return CoroutineV2.Single(_controller.OnSpin(this)).Start();

		// Ready-hand data is found only after the spin has run, from the result's slot list and
		// the roller's ready-hand symbol, SCATTER.
		ReadyHandData = CommonData.FindSymbolOnRoller(RollerBase.RollerData, GameRunData["slot"], _rollerType1.ReadyHandSymbolType);
		ReadyHandData = FindReadyHandReel(ReadyHandData);
		
	}

	private void ShowSwitchHat(float t)
	{
		CoroutineV2.Single(_freeSpinRoller.ShowCurHat((int)GameRunData["hat"])).Start();
	}

	protected override void CheckNoAutoToRewardWin()
	{
		// The win loop starts only in manual mode, when IsAutoMode is 0.
		if ((int)_controller.IsAutoMode != 0) return;
		
		if (GameRunData["line"] != null || GameRunData["combin"] != null || GameRunData["scatter"] != null)
		{
			CoroutineV2.Single(ShowLineCombinScatterCWin(GameRunData["line"], GameRunData["combin"], GameRunData["scatter"], true)).Start(this);
		}
	}

	private IEnumerator ShowLineCombinScatterCWin(Json lineData, Json CombinData, Json scatterData, bool delay = false)
	{
		if (delay)
		{
			yield return CoroutineV2.Single(RollerBase.NoAutoRewardWinDelay()).Start();
		}
		RollerBase.RollerMask.SetActive(true);

		if (lineData != null)
		{
			yield return CoroutineV2.Single(RollerBase.LineWin(lineData)).Start();
		}

		if (CombinData != null)
		{
			yield return CoroutineV2.Single(_freeSpinRoller.CombinWin(CombinData)).Start();
		}
		
		if (scatterData != null)
		{
			yield return CoroutineV2.Single(RollerBase.ScatterWin(scatterData)).Start();
		}

		// Restarts itself without the initial delay, so line, combination and scatter wins cycle
		// one after another for as long as the chain keeps running.
		yield return CoroutineV2.Single(ShowLineCombinScatterCWin(lineData, CombinData, scatterData)).Start();
	}

	protected override IEnumerator ShowAllRewardWin()
	{
		long money = 0;

		Json data = GameRunData["line"];
		if (data != null)
		{
			RollerBase.RollerMask.SetActive(true);

			money = 0;
			foreach (var item in data)
			{
				// Line payouts are element 2 of each entry, scatter payouts are element 1 of each
				// entry, and the combination payout is element 1 of its array; each total goes to
				// JoinWinMoney before its display.
				money += (long)item.Value[2];
			}
			JoinWinMoney(money);

			SlotController.SlotSoundPool.Play(SlotCommonData.GetSoundStartId(_setting.ID, SlotDefaultSound.AllLineWin));

			if (CheckALWShowMan(money))
			{
				CoroutineV2.Single(_freeSpinRoller.CallManEffect(2));
			}

			yield return CoroutineV2.Single(RollerBase.AllLineWin(data, money)).Start();

			if (CheckALWShowMan(money))
			{
				CoroutineV2.Single(_freeSpinRoller.CallManEffect(1));
			}
		}

		data = GameRunData["combin"];
		money = 0;
		if (data != null)
		{
			money = (long)data[1];
			RollerBase.RollerMask.SetActive(true);

			JoinWinMoney((double)data[1]);

			SlotController.SlotSoundPool.Play(SlotCommonData.GetSoundStartId(_setting.ID, SlotDefaultSound.AllLineWin));

			Json combinData = Json.Parse(@"[]");
			combinData.AddItem(data);
			yield return CoroutineV2.Single(_freeSpinRoller.AllCombinWin(combinData, money)).Start();
		}

		data = GameRunData["scatter"];
		if (data != null)
		{
			RollerBase.RollerMask.SetActive(true);

			money = 0;
			foreach (var item in data)
			{
				money += (long)item.Value[1];
			}
			JoinWinMoney(money);

			SlotController.SlotSoundPool.Play(SlotCommonData.GetSoundStartId(_setting.ID, SlotDefaultSound.AllLineWin));

			yield return CoroutineV2.Single(RollerBase.AllScatterWin(data, money)).Start();
		}

	}

	private bool CheckALWShowMan(long money)
	{
		// The man reacts only when the line total reaches the total bet times the factor from
		// setting 1312, e.g. bet 100 and factor 5 need at least 500, so 499 returns false.
		if (CommonData.GetTotalBet(_setting.ID) * CheckALWShowNum() > money)
		{
			return false;
		}
		
		return true;
	}

	public override void FreeSpinInfoChangeShow(bool show)
	{
		// Runs the transition only when the info is being hidden, showing total free-spin winnings
		// with comma grouping in string 22240.
		if (show)return;
		
		CoroutineV2.Single(_freeSpinRoller.CallTranAni(true, string.Format(CSSettingsV3.String.Get(22240),this.AllSpinWinMoney.ExFormatNumberWithComma()), 5)).Start();
	}


	protected override IEnumerator CheckFreeSpin()
	{
		Json freeData = GameRunData["free"];

		if (!CheckGetFreeSpinData())
		{
			yield break;
		}
		
		RollerBase.RollerMask.SetActive(true);

		SlotController.SlotSoundPool.Play(17132);
		// freeData[0] picks the symbols to animate, and freeData[1] is the number of free spins
		// passed to the controller.
		RollerBase.ShowSymBolAni(freeData[0]);
		
		yield return CoroutineV2.WaitTime(2f).Start();

		yield return CoroutineV2.Single(BeforFreeSpinAni()).Start();
		
		// Music stops before the controller starts the newly awarded free spins.
		CSAudio.StopMusic();
		
		yield return CoroutineV2.Single(_controller.OnFreeSpin((int)freeData[1], string.Empty)).Start();

		RollerBase.RemoveAllSymBolAni();
	}



}
