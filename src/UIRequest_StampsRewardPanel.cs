/*
 * Request that opens the reward panel prefab with no show data.
 */
using UnityEngine;

public class UIRequest_StampsRewardPanel : UIRequest
{
	public UIRequest_StampsRewardPanel()
	{
		ShowData = new object[] { };
	}

	public override string Path
	{
		get { return @"prefabs/UI/BonusStamp/BonusStampsRewardPanel"; }
	}
}
