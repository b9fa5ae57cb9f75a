/*
 * Promotion help panel that, on awake, asks the server for a participation count and writes a
 * number after the POPULARMIDTXT label; cancel only closes it.
 */
using System.Collections;
using Common;
using Common.Net;
using Common.Settings;
using EngineU5.NetManagerV2;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;

public class UIRequest_PopularizeSystemHelpPanel : UIRequest
{
	public override string Path
	{
		get { return "prefabs/UI/FriendPanel/PopularizeSystemHelpPanel"; }
	}
}

public class PopularizeSystemHelpPanel : UIPanel
{
	#region Field

	[Comment("下方推廣人數文字", CommentType.Info)]
	public Text AttendTxt;
	#endregion
	#region Event

	public void OnClick_Cancel()
	{
		Close();
	}
	#endregion

	#region Method

	public static Coroutine ShowUI(GameObject parent)
	{
		var request = new UIRequest_PopularizeSystemHelpPanel();

		var cor = CoroutineV2.Single(UIManager.Instance.CreateThenShow(parent, request)).Start();

		return cor;
	}

	protected override void ImplementAwake()
	{
		base.ImplementAwake();
		// The request starts during ImplementAwake, after the base class's own awake work.
		CoroutineV2.StartCoroutine(SendCode());
	}

	private IEnumerator SendCode()
	{
		var req = new Popularize_PromoParticipationRequest();
		yield return NetManager.SendAsync(req);

		var tResult = req.Result;

		if (tResult.IsValid)
		{
			// The shown number is three times the returned IntValue plus one, so 4 gives 13; on an
			// invalid result AttendTxt is left unchanged.
			int countNumber = tResult.Data.IntValue*3 + 1;
			AttendTxt.text = CSSettingsV3.String.Get(CSString.Strings.POPULARMIDTXT) + countNumber;
		}
	}
	#endregion
}
