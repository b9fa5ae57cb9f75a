using Engine.Utility;
using Engine.GameDatas;
using UnityEngine;
using Debug = UnityEngine.Debug;
using System;
using System.Collections;
using System.Collections.Generic;
using EngineU5.NetManagerV2;
using Common;
using Common.Data;
using System.Linq;  // Take
using Common.Audio;
using Common.Resource;
using Common.Net;
using Common.Net.Internal;
using Common.Settings;

public class JpState_25 : BaseMainState
{
	#region Override Property

	public override GameType TypeGame
	{
		get { return GameType.BONUS; }
	}

	public ReSpinState_25 ReSpinState { get; set; }
	private Roller_25 _freeSpinRoller_25;

	public void SetParentParam(Roller_25 fs)
	{
		_freeSpinRoller_25 = fs;
	}


	#endregion

	#region Override Func

	protected override void CheckUseFunc()
	{
		StepAction = new IEnumerator[] {  
			CheckCanRun(),
			StopGetGameRunDataAni(),
			ShowResult (),
		};
	}

	protected override IEnumerator CheckCanRun()
	{

		if (GameRunData == null)
		{
			// 若使用SetResoureItemsFromEvent，請設空
			ResourceList = null;

			yield return RunState.StopRun;
			yield break;
		}
			
		yield return CoroutineV2.Single(RollerBase.Spin()).Start(this);
		yield return CoroutineV2.WaitTime(RollerBase.CanStopRunTime).Start(this);

	}

	protected override IEnumerator StopGetGameRunDataAni()
	{
		yield return CoroutineV2.Single(RollerBase.Stop(GameRunData["slot"])).Start(this);
	}

	public override IEnumerator GetGameInData()
	{

		Json obj = new Json();
		obj["reel"] = Json.Parse("[]");
		obj["slot"] = Json.Parse("[]");

		for (int ReelIndex = 0; ReelIndex < _rollerType1.RollerColumnNum; ReelIndex++)
		{
				Json reel = CSSettingsV3.Slot025.WheelClient[1002]["symbol_list"];

				obj["reel"].AddItem(reel);
				obj["slot"].AddItem(RandomEx.GetInt(0, reel.Count - 1));
        }

		GameInData = obj;
		yield break;
	}


	public override IEnumerator GetGameRunData()
	{
		GameRunData = new Json();
		Json arry = new Json();
		arry.AddItem(CommonData.GameRunData(GameType.FREESPIN)["big"]);
		GameRunData["slot"] = arry;

		
		yield break;
	}


	protected override IEnumerator ShowResult()
	{		
        //JP最後盤面替換
		JpRoller_25 roller = (JpRoller_25)RollerBase;
		_freeSpinRoller_25.ReSetSymbolSprit (15, (int)CommonData.GameRunData (GameType.FREESPIN) ["big"]);
		_freeSpinRoller_25.ReSetSymbolSpritByOtherLayer (15, (int)CommonData.GameRunData (GameType.FREESPIN) ["big"]);

		yield return CoroutineV2.WaitTime(0.0f).Start(this);
	}

	#endregion

}

public class MainState_25 : BaseMainState
{
	private bool bSpJp;

	protected Roller_25 _SpinRoller
	{
		get { return (Roller_25)_rollerType1; }
	}

	protected override void CheckUseFunc()
	{
		StepAction = new IEnumerator[] {
			CheckCanRun(),
			StopGetGameRunDataAni(),
			ShowChangAniBeforGet(),
			ShowResult(),
			ShowAllRewardWin(),
			CheckBigWin(),
			ShowChangAniAfterGet(),
			CheckFreeSpin(),
			CheckReSpin(),
			CheckGetResoure(),
		};
	}

	protected override IEnumerator CheckCanRun()
	{
		bSpJp = false;
		if (GameRunData == null)
		{
			ResourceList = null;
			ExResourceList = null;

			yield return RunState.StopRun;
			yield break;
		}

		if (GameRunData["ext_get"] == null)
		{
			GameRunData["ext_get"] = Json.Parse("[]");
		}

		if (_controller.IsAutoMode != 0)
		{
			yield return new WaitForSeconds(0.5f);
		}

		Engine.Resource.ResourceManager.AddResourceItemsFromServer(GameRunData["pay"]);
		ResourceList = Engine.Resource.ResourceManager.GetResoureItemsFromServer(GameRunData["get"]);
		ExResourceList = Engine.Resource.ResourceManager.GetResoureItemsFromServer(GameRunData["ext_get"]);

		yield return CoroutineV2.Single(_controller.OnSpin(this)).Start(null);

		ReadyHandData = CommonData.FindSymbolOnRoller(RollerBase.RollerData, GameRunData["slot"], _rollerType1.ReadyHandSymbolType);
		ReadyHandData = FindReadyHandReel(ReadyHandData);
	}

	public override IEnumerator GetGameInData()
	{
		Json obj = new Json();
		obj["reel"] = Json.Parse("[]");
		obj["slot"] = Json.Parse("[]");

		for (int ReelIndex = 1; ReelIndex <= _rollerType1.RollerColumnNum; ReelIndex++)
		{
			Json reel;
			if (ReelIndex < 6)
			{
				reel = CSSettingsV3.Slot025.WheelClient[ReelIndex]["symbol_list"];
			}
			else
			{
				reel = CSSettingsV3.Slot025.WheelClient[1003]["symbol_list"];
			}

			obj["reel"].AddItem(reel);
			obj["slot"].AddItem(RandomEx.GetInt(0, reel.Count - 1));
		}

		GameInData = obj;
		yield break;
	}

	public override IEnumerator GetGameRunData()
	{
		Slot25_SpinRequest request = new Slot25_SpinRequest(CommonData.GetTotalBet(_setting.ID));
		yield return NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(request);

		CasinoResponse result = request.Result;
		if (result.IsValid)
		{
			GameRunData = result.Data;
		}
		else
		{
			CSMessage.NetError(request.Method, result.Status, string.Empty);
		}
	}

	protected override IEnumerator StopGetGameRunDataAni()
	{
		// 5列盤面轉為6列，第6列補0
		Json newSlotData = new Json();
		for (int row = 0; row < 3; row++)
		{
			for (int col = 1; col <= 5; col++)
			{
				newSlotData.AddItem(GameRunData["slot"][row * 5 + col - 1]);
			}
			newSlotData.AddItem(0);
		}
		GameRunData["slot"] = newSlotData;

		Json data = GameRunData["line"];
		if (data != null)
		{
			foreach (KeyValuePair<string, Json> item in data)
			{
				for (int i = 0; i < item.Value[0].Count; i++)
				{
					item.Value[0][i] = (int)item.Value[0][i] / 5 * 6 + (int)item.Value[0][i] % 5;
				}
			}
			GameRunData["line"] = data;
		}

		data = GameRunData["way"];
		if (data != null)
		{
			foreach (KeyValuePair<string, Json> item in data)
			{
				for (int i = 0; i < item.Value[0].Count; i++)
				{
					item.Value[0][i] = (int)item.Value[0][i] / 5 * 6 + (int)item.Value[0][i] % 5;
				}
			}
			GameRunData["way"] = data;
		}

		data = GameRunData["scatter"];
		if (data != null)
		{
			foreach (KeyValuePair<string, Json> item in data)
			{
				for (int i = 0; i < item.Value[0].Count; i++)
				{
					item.Value[0][i] = (int)item.Value[0][i] / 5 * 6 + (int)item.Value[0][i] % 5;
				}
			}
			GameRunData["scatter"] = data;
			_SpinRoller.resetHoldSpinMoney();
		}

		data = GameRunData["free"];
		if (data != null)
		{
			Json freePos = new Json();
			foreach (KeyValuePair<string, Json> item in data[0])
			{
				freePos.AddItem((int)item.Value / 5 * 6 + (int)item.Value % 5);
			}
			data[0] = freePos;
			GameRunData["free"] = data;
		}

		if ((bool)GameRunData["ho"])
		{
			Json holdData = GameRunData["ho"][0];
			double getMoney = 0d;
			int getNum = 0;

			bSpJp = true;
			for (int i = 0; i < 18; i++)
			{
				if ((int)GameRunData["slot"][i] != 2 && (int)GameRunData["slot"][i] != 0)
				{
					bSpJp = false;
					break;
				}
			}

			foreach (KeyValuePair<string, Json> symbol in holdData)
			{
				foreach (KeyValuePair<string, Json> pos in symbol.Value)
				{
					int index = int.Parse((string)pos.Value) / 5 * 6 + int.Parse((string)pos.Value) % 5;
					GameRunData["slot"][index] = int.Parse(symbol.Key);

					if ((bool)GameRunData["hi"] || bSpJp)
					{
						int prize = int.Parse(symbol.Key) - 13;
						if (prize >= 7)
						{
							getMoney += GameDatasManager.Get<SlotData>().GetJP((SlotJackpotType)(prize - 6), 25, SlotController.CommonData.GetBetLevel(25));
						}
						else
						{
							getMoney += CSSettingsV3.SlotFixedBvalue(25, 1200 + prize) * CommonData.GetTotalBet(25);
						}
						getNum++;
					}
				}
			}

			if ((bool)GameRunData["hi"] || bSpJp)
			{
				GameRunData["hiGetMoney"] = getMoney;
				GameRunData["hiGetNum"] = getNum;
			}
		}

		ReadyHandData = CommonData.FindSymbolOnRoller(RollerBase.RollerData, GameRunData["slot"], _rollerType1.ReadyHandSymbolType);
		ReadyHandData = FindReadyHandReel(ReadyHandData);

		yield return base.StopGetGameRunDataAni();
	}

	protected override IEnumerator ShowResult()
	{
		if (GameRunData["free"] != null || GameRunData["hi"] != null || bSpJp)
		{
			SlotController.SlotSoundPool.Play(25401);
			yield return new WaitForSeconds(1f);
		}

		yield return CoroutineV2.Single(RollerBase.NoRewardResultWait()).Start(null);
		RollerBase.RemoveAllSymBolAni();
	}

	protected override IEnumerator CheckFreeSpin()
	{
		Json freeData = GameRunData["free"];
		if (freeData == null)
			yield break;

		yield return new WaitForSeconds(1f);
		RollerBase.RollerMask.SetActive(true);
		yield return CoroutineV2.Single(BeforFreeSpinAni()).Start(null);
		CSAudio.StopMusic();
		yield return CoroutineV2.Single(_controller.OnFreeSpin((int)freeData[1], string.Empty)).Start(null);

		// 免費遊戲結束後，將盤面換回主遊戲
		Json slotData = CommonData.GameRunData(GameType.FREESPIN)["slot"];
		for (int i = 0; i < slotData.Count; i++)
		{
			if (!(bool)CommonData.GameRunData(GameType.MAIN)["hi"])
			{
				int index;
				if (i != 15)
				{
					index = i / 5 * 6 + i % 5;
				}
				else
				{
					index = 5;
				}
				CommonData.GameRunData(GameType.MAIN)["slot"][index] = slotData[i];
				_SpinRoller.ReSetSymbolSprit(index, (int)slotData[i]);
				_SpinRoller.ReSetSymbolSpritByOtherLayer(index, (int)slotData[i]);
			}
		}

		RollerBase.RemoveAllSymBolAni();
	}

	protected override RunState CheckGetMoneyReturnRunState()
	{
		if (!CheckGetMoney())
		{
			if (GameRunData["hi"] == null && !bSpJp)
				return RunState.SkipRun;
			return RunState.ReSpinRun;
		}
		return RunState.None;
	}

	protected override bool CheckGetMoney()
	{
		if (GameRunData["hi"] != null || bSpJp)
			return true;
		return base.CheckGetMoney();
	}

	protected override IEnumerator CheckReSpin()
	{
		Json respinData = GameRunData["hi"];
		if (respinData == null && !bSpJp)
			yield break;

		_SpinRoller.resetCollectNum();
		_SpinRoller.setCollectText((int)GameRunData["hiGetNum"]);
		yield return CoroutineV2.Single(_SpinRoller.RunReSpin()).Start(null);
	}

	protected override void CheckNoAutoToRewardWin()
	{
		if (_controller.IsAutoMode != 0)
			return;

		if (GameRunData["free"] != null || GameRunData["hi"] != null || bSpJp)
			return;

		if (GameRunData["line"] != null)
		{
			CoroutineV2.Single(ShowLineScatterWin(GameRunData["line"], GameRunData["scatter"], true)).Start(this);
		}
		else if (GameRunData["way"] != null)
		{
			CoroutineV2.Single(ShowWayScatterWin(GameRunData["way"], GameRunData["scatter"], true)).Start(this);
		}
		else if (GameRunData["scatter"] != null)
		{
			CoroutineV2.Single(ShowLineScatterWin(GameRunData["line"], GameRunData["scatter"], true)).Start(this);
		}
	}

	protected override IEnumerator ShowChangAniAfterGet()
	{
		yield return CheckGetFreeOrBonusRunState25();
	}

	protected RunState CheckGetFreeOrBonusRunState25()
	{
		if (!CheckGetFreeOrBonus())
		{
			if (GameRunData["hi"] == null && !bSpJp)
				return RunState.SkipRun;
			return RunState.ReSpinRun;
		}
		return RunState.None;
	}

	public enum SymbolType
	{
		Bonus = 1,
		SS = 2,
		Wild = 3,
		SA = 4,
		SB = 5,
		SC = 6,
		SD = 7,
		SE = 8,
		A = 9,
		K = 10,
		Q = 11,
		j = 12,
		SS_1 = 13,
		SS_2 = 14,
		SS_3 = 15,
		SS_4 = 16,
		SS_5 = 17,
		SS_10 = 18,
		SS_50 = 19,
		SS_big = 20,
		SS_super = 21,
		SS_mega = 22,
		SS_F_6 = 23,
		SS_F_9 = 24,
		SS_F_10 = 25,
		SS_F_15 = 26,
		SS_F_20 = 27,
		SS_F_30 = 28,
		SS_F_50 = 29,
		SS_F_big = 30,
		SS_F_super = 31,
		SS_F_mega = 32,
	}
}
