/*
 * Shows the SDK's read-permission login for the given scope and keeps Send waiting until
 * ReadCallback classifies the result as error, cancel or success.
 */
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;

public class FBReadPmtRequest : IFBRequest
{
	public IEnumerator Send(IEnumerable<string> scope = null)
	{
		WaitFlag = true;
		// Reset on each send, so a successful run leaves Error empty when FBLoginRequest copies
		// it.
		Error = string.Empty;
		OnReadPmt(scope);
		while (WaitFlag)
		{
			yield return new WaitForEndOfFrame();
		}
	}

	public void OnReadPmt(IEnumerable<string> scope = null)
	{
		DebugEx.Log("[請求Facebook 寫入權限請求 - 請求開始] :" ,scope);
		FB.LogInWithReadPermissions(scope, ReadCallback);
	}

	/// <summary>
	/// No error while still not logged in is taken as the player cancelling. Each branch clears
	/// WaitFlag, so the waiting Send loop ends in every case.
	/// </summary>
	private void ReadCallback(ILoginResult result)
	{
		if (result.Error != null)
		{
			DebugEx.LogError("[請求Facebook 寫入權限請求 - Error Response:]\n" + result.Error);
			Error = result.Error;
			SuccessResult = FBResultType.ERROR;
			WaitFlag = false;
		}
		else if (!FB.IsLoggedIn)
		{
			DebugEx.Log("[請求Facebook 寫入權限請求 - Login cancelled by Player]");
			SuccessResult = FBResultType.CANCEL;
			WaitFlag = false;
		}
		else
		{
			DebugEx.Log("[請求Facebook 寫入權限請求成功]");
			SuccessResult = FBResultType.SUCCESS;
			WaitFlag = false;
		}
	}

	public bool WaitFlag { get; set; }
	public string Error { get; private set; }
	public FBResultType SuccessResult { get; set; }
}
