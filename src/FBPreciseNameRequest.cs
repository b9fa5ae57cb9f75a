/*
 * Looks up the name for one Facebook id through the Graph API and waits until the callback stores
 * it.
 */
using System.Collections;
using Facebook.Unity;
using UnityEngine;

public class FBPreciseNameRequest : IFBRequest
{
	/// <summary>
	///  要取得好友APPname
	/// </summary>
	public IEnumerator Send(string fbid)
	{
		WaitFlag = true;
		string query = fbid + "?field=name";
		Engine.Facebook.FacebookManager.API(query, HttpMethod.GET, OnAPI);
		while (WaitFlag)
		{
			yield return new WaitForEndOfFrame();
		}
	}

	private void OnAPI(IGraphResult result)
	{
		DebugEx.Log("FB name result = " + result);
		// Success needs both name and id in the response. Otherwise Name is set to an empty
		// string, so every callback leaves Name set.
		if (result.ResultDictionary != null && result.ResultDictionary.ContainsKey("name") &&
		    result.ResultDictionary.ContainsKey("id"))
		{
			Name = (string)result.ResultDictionary["name"];
			SuccessResult = FBResultType.SUCCESS;
		}
		else
		{
			Name = string.Empty;
			SuccessResult = FBResultType.ERROR;
		}
		WaitFlag = false;
	}

	public string Name { get; private set; }
	public bool WaitFlag { get; set; }
	public FBResultType SuccessResult { get; set; }
}
