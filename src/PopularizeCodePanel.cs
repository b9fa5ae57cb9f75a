/*
 * Lets the player enter a promotion code and send it to the server. Awake subscribes UpdateTimer
 * and UpdateBtn to PopularizeData.Event for Time and Done updates, and OnDestroy removes exactly
 * those three callbacks. Open picks the iPhone or Android layout from Config.IosPassFlag, which
 * sets platform, the index into UITimer and UIInputCode, and then refreshes the timer and button.
 * SendCode reads the code from the chosen input and sends Popularize_InputCodeRequest; it then
 * either marks PopularizeData done or shows an error text for the status.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Common;
using Common.Data;
using Common.Net;
using Common.Settings;
using Engine;
using Engine.Extensions;
using Engine.GameDatas;
using EngineU5.NetManagerV2;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;

public class PopularizeCodePanel : FriendSubPanel
{

	public GameObject[] forAndroid;
	public GameObject[] forIOS;

	[Comment("推廣獎勵金額", CommentType.Info)]
	public Text RewardText;

	[Comment("標題文字")]
	public GameObject titleText;

	[Comment("計時器", CommentType.Info)]
	public Text[] UITimer;

	[Comment("輸入推廣碼欄位", CommentType.Info)]
	public InputField[] UIInputCode;

	[Comment("傳送推廣碼按鈕", CommentType.Info)]
	public Button BtnSendCode;

	/// <summary>
	/// Index into UITimer and UIInputCode: 0 after OnAndroid, 1 after OnIPhone, and -1 until Open
	/// has run, so both arrays need entries at 0 and 1.
	/// </summary>
	private int platform = -1;

	#region UnityMessage
	private void Awake()
	{
		PopularizeData.Event.AddCallback(UpdatePopularizeType.Time, UpdateTimer);
		PopularizeData.Event.AddCallback(UpdatePopularizeType.Time, UpdateBtn);
		PopularizeData.Event.AddCallback(UpdatePopularizeType.Done, UpdateBtn);
	}

	private void OnDestroy()
	{
		PopularizeData.Event.RemoveCallback(UpdatePopularizeType.Time, UpdateTimer);
		PopularizeData.Event.RemoveCallback(UpdatePopularizeType.Time, UpdateBtn);
		PopularizeData.Event.RemoveCallback(UpdatePopularizeType.Done, UpdateBtn);
	}
	#endregion

	#region Override
	public override IEnumerator Open(object[] param = null)
	{
		if (Config.IosPassFlag)
		{
			//iPhone
			OnIPhone();
		}
		else
		{
			//Android
			OnAndroid();
		}

		// Called directly so the panel shows current values at once instead of waiting for the
		// next event.
		UpdateTimer();
		UpdateBtn();

		this.gameObject.SetActive(true);
		yield break;
	}
	#endregion

	#region Event OnClick
	private void OnAndroid()
	{
		platform = 0;

		forAndroid.ForEach(x => x.SetActive(true));
		forIOS.ForEach(x => x.SetActive(false));

		#region SetRewardText
		// Convert.ToInt32 throws if the value of setting 11301 can't be converted to an int, and
		// the exception leaves Open unfinished.
		var serverRewardString = CSSettingsV3.Fixed[11301].Value;
		int rewardInt = Convert.ToInt32(serverRewardString);

		RewardText.text = rewardInt.ExFormatNumberWithComma();
		// transform.position is a world position, not a local one, and each layout sets its own
		// coordinates.
		titleText.transform.position = new Vector3(4f, 176f);
		#endregion
	}

	private void OnIPhone()
	{
		platform = 1;

		forAndroid.ForEach(x => x.SetActive(false));
		forIOS.ForEach(x => x.SetActive(true));

		titleText.transform.position = new Vector3(10f, 156f);
	}

	/// <summary>
	/// param is ignored, so the same method serves both as an event callback and as a direct call.
	/// </summary>
	private void UpdateTimer(object[] param = null)
	{
		var data = GameDatasManager.Get<PopularizeData>();

		var time = data.Time;

		// At 86400 or above the timer text is white; below that it uses RGB(254,63,0), so a Time
		// of 3600 shows in that colour.
		if (time >= 86400)
			UITimer[platform].color = Color.white;
		else
			UITimer[platform].color = ColorEx.GetColorFromRGB(254, 63, 0);

		UITimer[platform].text = time.ExFormatTimeHHMMSS();
	}

	private void UpdateBtn(object[] param = null)
	{
		var data = GameDatasManager.Get<PopularizeData>();

		// Sending stays possible only while the code is not yet done and Time is above zero;
		// IsDone false with Time 0 disables the button.
		if (data.IsDone)
			BtnSendCode.interactable = false;
		else
			BtnSendCode.interactable = data.Time > 0;
	}

	private bool CheckInputCode(string str)
	{
		if (str.ExIsNullOrEmpty())
		{
			Engine.Message.MessageManager.AddMessage(MessageNormalData.CreateYes(CSSettingsV3.String.Get(CSString.Strings.POPULARNOTYPECODE)));
			return false;
		}
		return true;
	}

	private IEnumerator SendCode()
	{
		string code = UIInputCode[platform].text;

		// An empty code queues the POPULARNOTYPECODE message, and no request is sent.
		if (CheckInputCode(code))
		{
			var req = new Popularize_InputCodeRequest(code);
			yield return NetManager.SendAsync(req);

			var tResult = req.Result;

			var tDesc = string.Empty;

			if (tResult.IsValid)
			{
				// UpdateBtn is not called here, so the button changes only when UpdateBtn next
				// runs.
				GameDatasManager.Get<PopularizeData>().IsDone = true;
				Engine.Message.MessageManager.AddMessage(MessageNormalData.CreateYes(CSSettingsV3.String.Get(CSString.Strings.POPULARSUCCESS)));
			}
			else
			{
				// Status codes outside the six listed leave tDesc empty, and NetError is still
				// called with that empty text.
				switch ((Server.API.ResultCode)tResult.Status)
				{
					case Server.API.ResultCode.PopularizeERRCODE1:
						tDesc = CSSettingsV3.String.Get(CSString.Strings.POPULARSELF);
						break;
					case Server.API.ResultCode.PopularizeERRCODE2:
						tDesc = CSSettingsV3.String.Get(CSString.Strings.POPULARINPUTED);
						break;
					case Server.API.ResultCode.PopularizeERRCODE3:
						tDesc = CSSettingsV3.String.Get(CSString.Strings.POPULARNOCODE);
						break;
					case Server.API.ResultCode.PopularizeERRCODE4:
						tDesc = CSSettingsV3.String.Get(CSString.Strings.POPULARSUCCESSED);
						break;
					case Server.API.ResultCode.PopularizeERRCODE5:
						tDesc = CSSettingsV3.String.Get(CSString.Strings.POPULARCLOSED);
						break;
					case Server.API.ResultCode.PopularizeERRCODE6:
						//這個失敗類型，需要由Client告知失敗原因
						tDesc = CSSettingsV3.String.Get(CSString.Strings.POPULARNOTBIGGERTHANWHATISBINDED);
						break;
				}
				CSMessage.NetError(tDesc);
			}
		}
	}
	#endregion

	#region Event
	public void OnClick_PhoneBind()
	{
		new RegisterPhone(RegisterPhone.Type.Popularize).Run(true);
	}

	public void OnClick_SendCode()
	{
		CoroutineV2.Single(SendCode()).Start();
	}

	#endregion
}
