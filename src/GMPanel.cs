/*
 * Debug command panel: the text in UIInputData is stripped of spaces and line breaks by
 * GetGmCommand, then checked for emptiness by CheckInput. It is then sent with SendMessageUpwards
 * to an OnResultMessage_*GM handler on this object or an ancestor, and the panel closes. The reel
 * buttons instead BroadcastMessage a RunType to the parent, and the frame-rate buttons set
 * Application.targetFrameRate. ShowUI builds the panel from UIRequest_GMPanel through UIManager.
 */
using System.Collections;
using Common.Settings;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;

public class UIRequest_GMPanel : UIRequest
{
	public override string Path
	{
		get { return "prefabs/UI/GMPanel"; }
	}
}

public class GMPanel : UIPanel
{
	[Comment("輸入資料欄位", CommentType.Info)]
	public InputField UIInputData;

	/// <summary>
	/// Runs each time the panel is shown, so a command left from an earlier opening is cleared; it
	/// finishes at once.
	/// </summary>
	protected override IEnumerator ImplementReadyShow(object[] showData)
	{
		UIInputData.text = string.Empty;
		yield break;
	}

	public void OnClick_SendSpin()
	{
		var gmcmd = GetGmCommand(UIInputData.text);
		// A false result means a message was already queued, and the panel stays open for another
		// try.
		if (CheckInput(gmcmd))
		{
			// The payload is mode, command and a trailing integer, and the slot buttons differ
			// only in those two outer values. Here the mode slot holds the integer 0, where the
			// other slot buttons pass an AutoMode value.
			SendMessageUpwards("OnResultMessage_SlotGM", new object[]
			{
				0, gmcmd, 2
			}, SendMessageOptions.DontRequireReceiver);

			// Closes even when no component handled the message, because DontRequireReceiver
			// suppresses the missing-receiver error.
			Close();
		}
	}

	public void OnClick_SendAuto()
	{
		var str = GetGmCommand(UIInputData.text);
		if (CheckInput(str))
		{
			SendMessageUpwards("OnResultMessage_SlotGM", new object[]
			{
				AutoMode.Normal, str, 3
			}, SendMessageOptions.DontRequireReceiver);

			Close();
		}
	}

	public void OnClick_SendTurbo()
	{
		var str = GetGmCommand(UIInputData.text);
		if (CheckInput(str))
		{
			SendMessageUpwards("OnResultMessage_SlotGM", new object[]
			{
				AutoMode.Turbo, str, 1
			}, SendMessageOptions.DontRequireReceiver);

			Close();
		}
	}

	public void OnClick_SendPoolLog()
	{
		var str = GetGmCommand(UIInputData.text);
		if (CheckInput(str))
		{
			SendMessageUpwards("OnResultMessage_SlotGM", new object[]
			{
				AutoMode.None, str, 4
			}, SendMessageOptions.DontRequireReceiver);

			Close();
		}
	}

	public void OnClick_SendAutoPool()
	{
		var str = GetGmCommand(UIInputData.text);
		SendMessageUpwards("OnResultMessage_SlotGM", new object[]
		{
			AutoMode.Turbo, str, 5
		}, SendMessageOptions.DontRequireReceiver);

		Close();
	}

	public void OnClick_DiceSend(int type)
	{
		var str = GetGmCommand(UIInputData.text);
		if (CheckInput(str))
		{
			// The dice payload is the int passed in by the caller, followed by the command.
			SendMessageUpwards("OnResultMessage_DiceGM", new object[]
			{
				type, str
			}, SendMessageOptions.DontRequireReceiver);

			Close();
		}
	}

	public void OnClick_CardSend()
	{
		var str = GetGmCommand(UIInputData.text);
		if (CheckInput(str))
		{
			SendMessageUpwards("OnResultMessage_CardGM", new object[]
			{
				str
			}, SendMessageOptions.DontRequireReceiver);

			Close();
		}
	}

	public void OnClick_RouletteSend()
	{
		var str = GetGmCommand(UIInputData.text);
		if (CheckInput(str))
		{
			SendMessageUpwards("OnResultMessage_RouletteGM", new object[]
			{
				str
			}, SendMessageOptions.DontRequireReceiver);

			Close();
		}
	}

	public void OnClick_Fps20()
	{
		Application.targetFrameRate = 35;
		Close();
	}

	public void OnClick_Fps30()
	{
		Application.targetFrameRate = 40;
		Close();
	}

	public void OnClick_Fps60()
	{
		Application.targetFrameRate = 60;
		Close();
	}

	public void OnClick_OriTween()
	{
		// BroadcastMessage on the parent reaches the parent and every descendant, including this
		// panel, while SendMessageUpwards goes from this object toward the root.
		transform.parent.BroadcastMessage("OnResultMessage_RunReelFun", new object[] { RunType.OriTween }, SendMessageOptions.DontRequireReceiver);
		Close();
	}

	public void OnClick_NewTween()
	{
		transform.parent.BroadcastMessage("OnResultMessage_RunReelFun", new object[] { RunType.NewTween }, SendMessageOptions.DontRequireReceiver);
		Close();
	}

	public void OnClick_Update()
	{
		transform.parent.BroadcastMessage("OnResultMessage_RunReelFun", new object[] { RunType.Update }, SendMessageOptions.DontRequireReceiver);
		Close();
	}

	public void OnClick_Cancel()
	{
		Close();
	}


	//去空白
	public string GetGmCommand(string data)
	{
	
		// Only CR, LF and space are removed, so tabs stay; for example " spin 1\r\n" becomes
		// "spin1". A null data throws on this first Replace.
		data = data.Replace("\r\n", string.Empty);
		data = data.Replace("\n", string.Empty);
		data = data.Replace("\r", string.Empty);
		data = data.Replace(" ", string.Empty);

		return data;
	}

	private bool CheckInput(string str)
	{
		// On rejection, a message built by MessageNormalData.CreateYes from the
		// GMPANEL_NULL_PLEASEENTER string is queued and false is returned.
		if (str.ExIsNullOrEmpty())
		{
			Engine.Message.MessageManager.AddMessage(MessageNormalData.CreateYes(CSSettingsV3.String.Get(CSString.Strings.GMPANEL_NULL_PLEASEENTER)));
			return false;
		}

		return true;
	}

	public static Coroutine ShowUI(GameObject parent, GMtype type = GMtype.slot)
	{
		var request = new UIRequest_GMPanel();

		// The Coroutine from starting UIManager.Instance.CreateThenShow is returned, so callers
		// can yield on it.
		var cor = CoroutineV2.Single(UIManager.Instance.CreateThenShow(parent, request)).Start();

		return cor;
	}
}
