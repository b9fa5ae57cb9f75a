/*
 * Help popup: ShowUI creates it from the UIRequest_PopularizeSystemHelp path through
 * CreateThenShowWaiting, and its close button only calls Close.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIRequest_PopularizeSystemHelp : UIRequest
{
	public override string Path
	{
		get { return "prefabs/UI/FriendPanel/PopularizeHelp"; }
	}
}

public class PopularizeSystemHelp : UIPanel
{
	public static Coroutine ShowUI(GameObject parent)
	{
		var request = new UIRequest_PopularizeSystemHelp();

		var cor = CoroutineV2.Single(UIManager.Instance.CreateThenShowWaiting(parent, request)).Start();

		return cor;
	}

	public void OnClickClose()
	{
		Close();
	}
}
