/*
 * Request that opens the stamp roller prefab, passing sid then data as show data.
 */
using UnityEngine;

public class UIRequest_StampsRollerPanel : UIRequest
{
	public UIRequest_StampsRollerPanel(int sid, Json data = null)
	{
		ShowData = new object[] { sid, data };
	}

	public override string Path
	{
		get { return @"prefabs/UI/BonusStamp/BonusStampsRoller"; }
	}


}
