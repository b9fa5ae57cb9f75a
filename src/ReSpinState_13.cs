/*
 * Respin state with three steps. It builds its run data locally from ReSpinData[1] instead of
 * requesting it, spins, and raises each ready-hand count to at least the base game's bonus count.
 */
using System.Collections;
using UnityEngine;

public class ReSpinState_13 : BaseReSpinState
{
	protected Roller_13 _roller => (Roller_13)_rollerType1;

	protected override void CheckUseFunc()
	{
		StepAction = new IEnumerator[3]
		{
			CheckCanRun(),
			StopGetGameRunDataAni(),
			ShowChangAniBeforGet()
		};
	}

	public override IEnumerator GetGameRunData()
	{
		GameRunData = new Json();
		GameRunData["slot"] = _roller.ReSpinData[1];
		yield break;
	}

	protected override IEnumerator CheckCanRun()
	{
		OneSpinWinMoney = 0.0;
		if (GameRunData == null)
		{
			ResourceList = null;
			yield return BaseMainState.RunState.StopRun;
		}
		else
		{
			if (GameRunData["get"] == null)
			{
				GameRunData["get"] = Json.Parse("[]");
			}
			ResourceList = Engine.Resource.ResourceManager.GetResoureItemsFromServer(GameRunData["get"]);
			yield return CoroutineV2.Single(_controller.OnSpin(this)).Start();
			ReadyHandData = CommonData.FindSymbolOnRoller(RollerBase.RollerData, GameRunData["slot"], _rollerType1.ReadyHandSymbolType);
			ReadyHandData = FindReadyHandReel(ReadyHandData);
			// A ready-hand value of 1 with BaseGameBonusNum 2 becomes 2; higher values are kept.
			for (int i = 0; i < ReadyHandData.Values.Length; i++)
			{
				ReadyHandData[i] = Mathf.Max((int)ReadyHandData[i], _roller.BaseGameBonusNum);
			}
		}
	}
}
