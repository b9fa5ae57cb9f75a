/*
 * Requests one slice of the player's friend ids from me/friends with the given offset and limit,
 * then waits until the callback stores the raw result and its outcome.
 */
using System.Collections;
using Facebook.Unity;
using UnityEngine;

public class FBPreciseFriendRequest : IFBRequest
{
	/// <summary>
	/// 自己轉蛋好友
	/// </summary>
	public IEnumerator Send(int randOffsetPage, int fbOnePageAreaLimit)
	{
		WaitFlag = true;
		string query = "me/friends?fields=id" + "&offset=" + randOffsetPage + "&limit=" + fbOnePageAreaLimit;
		Engine.Facebook.FacebookManager.API(query, HttpMethod.GET, OnAPI);
		while (WaitFlag)
		{
			yield return new WaitForEndOfFrame();
		}
	}

	private void OnAPI(IGraphResult result)
	{
		DebugEx.Log("RecieveFBFriendList result: " + result);
		Result = result;
		// Only a non-null Error string counts as failure; the caller parses Result itself, reading
		// its data entry.
		if (result.Error != null)
		{
			DebugEx.Log("result.Error:", result.Error);
			SuccessResult = FBResultType.ERROR;
		}
		else
		{
			DebugEx.Log("result SUCCESS:");
			SuccessResult = FBResultType.SUCCESS;
		}

		WaitFlag = false;
	}

	public bool WaitFlag { get; set; }
	public FBResultType SuccessResult { get; set; }
	public IGraphResult Result { get; private set; }
}
