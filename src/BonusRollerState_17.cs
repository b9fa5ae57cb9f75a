/*
 * Sets the bonus roller's step sequence and builds its start data. GetGameInData takes each
 * column's symbol list from client wheel settings 2001 onward and picks a random stop position on
 * it.
 */
using Common.Settings;
using System.Collections;

public class BonusRollerState_17 : BaseMainState
{
	protected override void CheckUseFunc()
	{
		// The steps run in this order: check, stop animation, show result.
		StepAction = new IEnumerator[] {
			CheckCanRun()
			, StopGetGameRunDataAni()
			, ShowResult()
		};
	}

	public override IEnumerator GetGameInData()
	{
		var gameInDatas = new Json();
		gameInDatas["reel"] = Json.Parse("[]");
		gameInDatas["slot"] = Json.Parse("[]");
		for (int c = 1; c <= _rollerType1.RollerColumnNum; c++)
		{
			var reel = (Json)CSSettingsV3.Slot017.WheelClient[2000 + c]["symbol_list"];
			gameInDatas["reel"].AddItem(reel);
			// The stop index ranges from 0 to the reel length minus one.
			gameInDatas["slot"].AddItem(RandomEx.GetInt(0, reel.Count));
		}
		GameInData = gameInDatas;
		yield break;
	}

	public enum SymbolType
	{
		MONEY_1 = 18,
		MONEY_2 = 19,
		MONEY_3 = 20,
		MONEY_4 = 21,
		MONEY_5 = 22,
		MONEY_6 = 23,
		MONEY_7 = 24,
		MONEY_8 = 25,
		MONEY_9 = 26,
		MONEY_10 = 27,
		MONEY_11 = 28,
		MONEY_12 = 29,
		MONEY_13 = 30,
	}
}
