/*
 * Asks the Graph API for the app's context field, then waits one end-of-frame at a time until the
 * callback records how many friends use the app or marks an error.
 */
using System.Collections;
using Facebook.Unity;
using UnityEngine;

public class FBFriendInfoRequest : IFBRequest
{
	/// <summary>
	/// 取得與本身轉蛋有連接，並有在使用APP的好友
	/// </summary>
	public IEnumerator Send()
	{
		WaitFlag = true;
		var query = Engine.Facebook.FacebookManager.AppID + "?fields=context";
		Engine.Facebook.FacebookManager.API(query, HttpMethod.GET, OnAPI);
		while (WaitFlag)
		{
			yield return new WaitForEndOfFrame();
		}
	}

	private void OnAPI(IGraphResult result)
	{
		DebugEx.Log("[ FBFriendInfoRequest Result = " + result.ToString() + " ]");

		Result = result;
		// A non-empty Error string or an error key in the result counts as failure, and
		// FriendUsingAppCount is then left unset.
		if ((result.Error != null && result.Error != string.Empty) || result.ResultDictionary.ContainsKey("error"))
		{
			SuccessResult = FBResultType.ERROR;
		}
		else
		{
			var json = Json.Parse(result.ResultDictionary["context"]);
			// A missing friends_using_app entry is read as zero friends rather than as an error.
			if (!json.ContainsKey("friends_using_app"))
				FriendUsingAppCount = 0;
			else
				FriendUsingAppCount = (int)json["friends_using_app"]["summary"]["total_count"];
			SuccessResult = FBResultType.SUCCESS;
		}

		WaitFlag = false;
	}

	public bool WaitFlag { get; set; }
	public FBResultType SuccessResult { get; set; }
	public int FriendUsingAppCount { get; private set; }
	public IGraphResult Result { get; private set; }
}
