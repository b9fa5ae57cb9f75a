/*
 * Gets the player logged in to Facebook. It initializes the SDK first when needed, then asks for
 * read permissions through FBReadPmtRequest. Send waits until one of those paths sets
 * SuccessResult and clears WaitFlag.
 */
using System.Collections;
using System.Collections.Generic;

using Facebook.Unity;
using UnityEngine;

public class FBLoginRequest : IFBRequest
{
	private List<string> _scope;

	/// <summary>
	/// Used whenever the caller passes a null scope.
	/// </summary>
	private readonly List<string> _defaultScope = new List<string> {"public_profile", "email", "user_friends"};

	/// <summary>
	/// 開啟FB
	/// </summary>
	/// <param name="scope"></param>
	public IEnumerator Send(List<string> scope)
	{
		_scope = scope ?? _defaultScope;
		WaitFlag = true;
      Error = string.Empty;
		// The login runs in a separate coroutine so the loop below can wait on WaitFlag, whichever
		// path clears it, including the Init callback.
		CoroutineV2.StartCoroutine(AskLogin(_scope));
		while (WaitFlag)
		{
			yield return new WaitForEndOfFrame();
		}
	}

	private IEnumerator AskLogin(List<string> scope = null)
	{
		WaitFlag = true;
		_scope = scope ?? _defaultScope;

		if (!FB.IsInitialized)
		{
			// After Init, OnInitComplete starts AskLogin again, which then takes the
			// read-permission branch because the SDK is now initialized.
			FB.Init(OnInitComplete, OnHideUnity); // Facebook SDK 建立引用或加載DLL的程式庫進入記憶體並啟動
		}
		else if (!FB.IsLoggedIn)
		{
			var readRequest = new FBReadPmtRequest();
			yield return CoroutineV2.StartCoroutine(readRequest.Send(_scope));
			Error = readRequest.Error;
			SuccessResult = readRequest.SuccessResult;
			WaitFlag = false;
		}
		else
		{
			// Being logged in already counts as success, and no dialog is shown.
			SuccessResult = FBResultType.SUCCESS;
			WaitFlag = false;
		}
	}

	private void OnHideUnity(bool isGameShown)
	{
		DebugEx.Log("Is game showing? " + isGameShown);
	}

	private void OnInitComplete()
	{
		DebugEx.Log("FB.Init completed: Is user logged in? " + FB.IsLoggedIn);

		if (!FB.IsLoggedIn)
		{
			CoroutineV2.StartCoroutine(AskLogin(_scope));
		}
		else
		{
			SuccessResult = FBResultType.SUCCESS;
			WaitFlag = false;
		}
	}

	public bool WaitFlag { get; set; }
	public string Error { get; private set; }
	public FBResultType SuccessResult { get; set; }
}
