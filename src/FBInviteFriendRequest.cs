/*
 * Opens the SDK's app request dialog with the caller's texts and keeps the Send coroutine waiting
 * until the callback sets the outcome and clears WaitFlag.
 */
using System.Collections;
using System.Collections.Generic;

using Facebook.Unity;
using UnityEngine;

public class FBInviteFriendRequest : IFBRequest
{
	/// <summary>
	/// 開啟facebook邀請好友的APP畫面
	/// </summary>
	/// <param name="title">Titlename</param>
	/// <param name="msg">對玩家的訊息</param>
	/// <param name="content">編碼過後的string</param>
	public IEnumerator Send(string title, string msg, string content)
	{
		WaitFlag = true;
		OnInvite(title, msg, content);
		while (WaitFlag)
		{
			yield return new WaitForEndOfFrame();
		}
	}

	private void OnInvite(string title, string msg, string content)
	{
		DebugEx.Log("[FB邀請好友 - 請求開始]");
		// No preset recipients and an empty filter list leave the choice of friends to the dialog;
		// 50 is passed as the SDK's maximum-recipients argument.
		FB.AppRequest(
		msg,
		default(IEnumerable<string>),
		new List<object>(),
		null,
		50,
		title,
		content,
		AppInviteCallback
		);
	}

	private void AppInviteCallback(IAppRequestResult result)
	{
		// Cancel is checked first, so a cancelled dialog counts as CANCEL even if an error is also
		// present.
		if (result.Cancelled)
		{
			DebugEx.Log("[FB邀請好友 - 取消]");
			SuccessResult = FBResultType.CANCEL;
		}
		else if (!string.IsNullOrEmpty(result.Error) || result == null)
		{
			DebugEx.Log("[FB邀請好友 - 請求失敗 ErrorCode:", result.Error, "]");
			SuccessResult = FBResultType.ERROR;
		}
		else
		{
			DebugEx.Log("[FB邀請好友 - 請求成功]");
			SuccessResult = FBResultType.SUCCESS;
		}
		WaitFlag = false;
	}

	public bool WaitFlag { get; set; }
	public FBResultType SuccessResult { get; set; }
}
