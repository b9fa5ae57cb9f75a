/*
 * Reads the player's own email and name from the Graph API and waits until the callback fills them
 * and sets SuccessResult.
 */
using System.Collections;
using Facebook.Unity;
using UnityEngine;

public class FBOwnInfoRequest : IFBRequest
{
	public IEnumerator Send()
	{
		Email = string.Empty;
		Name = string.Empty;
		WaitFlag = true;
		string query = "me?fields=email,name";
		Engine.Facebook.FacebookManager.API(query, HttpMethod.GET, OnAPI);
		while (WaitFlag)
		{
			yield return new WaitForEndOfFrame();
		}
	}

	private void OnAPI(IGraphResult obj)
	{
		DebugEx.Log("FB name result = " + obj);

		// The presence of id alone decides success; an email or name missing from the response
		// becomes an empty string.
		if (obj.ResultDictionary.ContainsKey("id"))
		{
			Email = !obj.ResultDictionary.ContainsKey("email")
				? string.Empty
				: (string)obj.ResultDictionary["email"];
			Name = !obj.ResultDictionary.ContainsKey("name")
				? string.Empty
				: (string)obj.ResultDictionary["name"];

			SuccessResult = FBResultType.SUCCESS;
		}
		else if (obj.ResultDictionary.ContainsKey("error"))
		{
			// Only this branch sets Error, parsed from the response's error entry; the other
			// failure branch sets only SuccessResult.
			Error = Json.Parse(obj.ResultDictionary["error"]);
			SuccessResult = FBResultType.ERROR;
		}
		else
		{
			SuccessResult = FBResultType.ERROR;
		}

		WaitFlag = false;
	}

	public string Name { get; private set; }
	public string Email { get; private set; }
	public bool WaitFlag { get; set; }
	public Json Error { get; private set; }
	public FBResultType SuccessResult { get; set; }
}
