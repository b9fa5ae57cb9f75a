/*
 * Main game state for slot 13. It fixes a ten-step sequence, builds the opening reels from wheel
 * settings, requests spin results from the server with the total bet, and keeps the response's
 * bonus "r" data as the roller's respin data. Later steps run the respin and then the bonus game
 * from that data, and swap GameRunData temporarily during the bonus reward. The reels are reset to
 * the base game at the end of every spin.
 */
using System.Collections;
using System.Collections.Generic;
using EngineU5.NetManagerV2;
using Common.Net;
using Common.Net.Internal;
using System.Linq;
using System;

public class MainState_13 : BaseMainState
{
	/// <summary>
	/// Implicit values follow Bonus: M1 is 3 through M10 at 12, and Exit is 13.
	/// </summary>
	public enum SymbolType
	{
		Wild = 1,
		Bonus = 2,
		M1,
		M2,
		M3,
		M4,
		M5,
		M6,
		M7,
		M8,
		M9,
		M10,
		Exit
	}

	protected Roller_13 _roller => (Roller_13)_rollerType1;

	protected override void CheckUseFunc()
	{
		StepAction = new IEnumerator[10]
		{
			CheckCanRun(),
			StopGetGameRunDataAni(),
			ShowChangAniBeforGet(),
			ShowResult(),
			ShowAllRewardWin(),
			CheckBigWin(),
			ShowChangAniAfterGet(),
			CheckReSpin(),
			CheckBonus(),
			CheckGetResoure()
		};
	}

	public override IEnumerator GetGameInData()
	{
		Json json = new Json();
		json["reel"] = Json.Parse("[]");
		json["slot"] = Json.Parse("[]");
		// Base reels use wheel entries 1 to RollerColumnNum with a random start. Entries 6 to 10
		// are appended at position 0, so "reel" ends with RollerColumnNum + 5 lists.
		for (int i = 1; i <= _rollerType1.RollerColumnNum; i++)
		{
			Json json2 = (Json)Common.Settings.CSSettingsV3.Slot013.WheelClient[i]["symbol_list"];
			json["reel"].AddItem(json2);
			json["slot"].AddItem(RandomEx.GetInt(0, json2.Count - 1));
		}
		for (int j = 6; j <= 10; j++)
		{
			json["reel"].AddItem((Json)Common.Settings.CSSettingsV3.Slot013.WheelClient[j]["symbol_list"]);
			json["slot"].AddItem(0);
		}
		GameInData = json;
		yield break;
	}

	public override IEnumerator GetGameRunData()
	{
		double totalBet = CommonData.GetTotalBet(_setting.ID);
		Slot13_SpinRequest request = new Slot13_SpinRequest(totalBet);
		yield return NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(request);
		CasinoResponse result = request.Result;
		if (result.IsValid)
		{
			// On an invalid response GameRunData is not assigned here; the error goes to
			// CSMessage.
			GameRunData = result.Data;
		}
		else
		{
			CSMessage.NetError(request.Method, result.Status, string.Empty);
		}
	}

	protected override void HandleGameRunData()
	{
		// Each level is null-checked, so a response without bonus or "r" clears ReSpinData.
		if (GameRunData != null && GameRunData["bonus"] != null && GameRunData["bonus"]["r"] != null)
		{
			_roller.ReSpinData = GameRunData["bonus"]["r"];
		}
		else
		{
			_roller.ReSpinData = null;
		}
		_roller.UpdateBonus(GameType.MAIN);
	}

	protected override IEnumerator CheckCanRun()
	{
		OneSpinWinMoney = 0.0;
		// A missing response ends the run with both resource lists cleared.
		if (GameRunData == null)
		{
			ResourceList = null;
			ExResourceList = null;
			yield return RunState.StopRun;
		}
		else
		{
			Engine.Resource.ResourceManager.AddResourceItemsFromServer(GameRunData["pay"]);
			// Absent "get" and "ext_get" are replaced by empty arrays, so resource parsing returns
			// empty lists.
			if (GameRunData["get"] == null)
			{
				GameRunData["get"] = Json.Parse("[]");
			}
			if (GameRunData["ext_get"] == null)
			{
				GameRunData["ext_get"] = Json.Parse("[]");
			}
			ResourceList = Engine.Resource.ResourceManager.GetResoureItemsFromServer(GameRunData["get"]);
			ExResourceList = Engine.Resource.ResourceManager.GetResoureItemsFromServer(GameRunData["ext_get"]);
			CoroutineV2.Single(_roller.WinNotice()).Start(this);
			yield return CoroutineV2.Single(_controller.OnSpin(this)).Start();
			Json json = new Json();
			// Only the first five roller lists, the base reels, are searched for ready-hand
			// symbols.
			for (int i = 0; i < 5; i++)
			{
				json.AddItem(RollerBase.RollerData[i]);
			}
			ReadyHandData = CommonData.FindSymbolOnRoller(json, GameRunData["slot"], _rollerType1.ReadyHandSymbolType);
			ReadyHandData = FindReadyHandReel(ReadyHandData);
		}
	}

	protected override IEnumerator ShowResult()
	{
		// A bonus that triggers a respin plays the bonus sound for 2 seconds; other spins pause
		// 0.5 seconds.
		if (_setting.IsHaveBonusGame && GameRunData["bonus"] != null && _controller.CheckOnReSpin(this))
		{
			int soundId = SlotCommonData.GetSoundStartId(_setting.ID, SlotDefaultSound.OnBonus);
			SlotController.SlotSoundPool.Play(soundId);
			yield return CoroutineV2.WaitTime(2f).Start();
			SlotController.SlotSoundPool.Stop(soundId);
		}
		else
		{
			yield return CoroutineV2.WaitTime(0.5f).Start();
		}
		RollerBase.RemoveAllSymBolAni();
	}

	protected override IEnumerator CheckReSpin()
	{
		if (_roller.ReSpinData != null)
		{
			_roller.UpdateBonus(GameType.RESPIN);
			yield return _roller.PlayRespinInterludeAni();
			_roller.RemoveAllSymBolAni();
			yield return CoroutineV2.Single(_controller.OnRespin(this, 1)).Start();
			_rollerType1.ClearNoUseReelIndex();
		}
	}

	protected override IEnumerator CheckBonus()
	{
		if (_roller.BonusTotalNum >= _roller.WinFreeGameNum)
		{
			int soundId = SlotCommonData.GetSoundStartId(_setting.ID, SlotDefaultSound.OnBonus);
			SlotController.SlotSoundPool.Play(soundId);
			Json bonusAppearIndexes = new Json();
			for (int i = 0; i < _roller.RollerRowNum * _roller.RollerColumnNum; i++)
			{
				// BonusAppearFlag is a bitmask with one bit per cell: a value of 5 (binary 101)
				// marks cells 0 and 2.
				if ((_roller.BonusAppearFlag & (long)Math.Pow(2.0, i)) > 0)
				{
					bonusAppearIndexes.AddItem(i);
				}
			}
			// While a respin exists, the bonus reward plays with the respin data. The base
			// response is restored before OnBonusGame reads its "bonus" entry.
			Json catchBaseGameData = GameRunData;
			if (_roller.ReSpinData != null)
			{
				GameRunData = CommonData.GameRunData(GameType.RESPIN);
			}
			yield return _roller.PlayBonusReward();
			GameRunData = catchBaseGameData;
			RollerBase.RollerMask.SetActive(true);
			RollerBase.RemoveAllSymBolAni();
			_roller.AllSceneAniObj.SetActive(false);
			yield return CoroutineV2.Single(_controller.OnBonusGame(new object[2]
			{
				GameRunData["bonus"],
				_roller.BonusTotalNum
			}, SlotDefaultSound.BonusBg)).Start();
			_roller.AllSceneAniObj.SetActive(true);
		}
		_roller.ResetReelsToBaseGame();
	}

	public double GetBaseGameWinMoney()
	{
		// Adds element 1 of every "way" entry, so entries ending in 10 and 5 give 15; it returns 0
		// when "way" is absent.
		Json json = GameRunData["way"];
		double num = 0.0;
		if (json != null)
		{
			foreach (KeyValuePair<string, Json> item in json)
			{
				num += (double)item.Value[1];
			}
			return num;
		}
		return num;
	}
}
