/*
 * Hourly award announcement button that shows a countdown or a claim reminder from the shared
 * HourAwardData and listens for time updates while alive. A click in the Take state claims through
 * a coroutine that masks input, sends the request, shows the obtained items or an error, and
 * reloads the data before unmasking.
 */
using Common.Data;
using Common.Net;
using Common.Settings;
using Engine.GameDatas;
using Engine.Message;
using Engine.Resource;
using EngineU5.NetManagerV2;
using UnityEngine;
using UnityEngine.UI;
	
public class AnnouncementHourAwardObj : BaseAnnouncementObj {	
	[HeavyDutyInspector.Comment("可領狀態", HeavyDutyInspector.CommentType.Info)]
	public GameObject		UIRemind;
	[HeavyDutyInspector.Comment("下一次領取時間", HeavyDutyInspector.CommentType.Info)]
	public GameObject		UITime;

	private void Awake()
	{
		GameDatasManager.Get<HourAwardData>().Event.AddCallback(UpdateHourAwardType.Time, UpdateTime);
	}

	private void OnDestroy()
	{
		GameDatasManager.Get<HourAwardData>().Event.RemoveCallback(UpdateHourAwardType.Time, UpdateTime);
	}

	public override void Initial()
	{
		base.Initial();

		// The reminder starts hidden; UpdateTime shows it only once time reaches zero.
		UIRemind.SetActive(false);
		
		UpdateTime();
	}

	/// <summary>
	/// Positive time writes the countdown into the TextTimer child and hides the reminder. Zero or
	/// less sets On, shows the reminder and hides the timer. The state is set only on that second
	/// branch.
	/// </summary>
	private void UpdateTime(object[] param = null)
	{
		var canReceive = GameDatasManager.Get<HourAwardData>().CanReceive;
		var time = GameDatasManager.Get<HourAwardData>().Time;
		if (time > 0)
		{
			UITime.SetActive(true);
			UITime.transform.Find("TextTimer").GetComponent<Text>().text = time.ExFormatTimeHHMMSS();

			UIRemind.SetActive(false);
		}
		else
		{
			SetState(StateType.On);
			UIRemind.SetActive(true);
			UITime.SetActive(false);
		}
	}
	
	private System.Collections.IEnumerator GetAward()
	{
		MainControl.Instance.ShowMask(MainControl.MaskType.Empty);
		
		var request = new HourAward_GetRequest();
		yield return NetManager.SendAsync(request);
		var response = request.Result;
		
		if (response.IsValid)
		{
			ObtainItemPanel.ShowUI(
				MainControl.NowCanvas,
				ResourceManager.GetResoureItemsFromServer(response.Data["get"]),
				false
			);
			
			// Zeroes the local data at once; the reload below then refreshes it from the server.
			GameDatasManager.Get<HourAwardData>().SetData(0, 0);
		}
		else
		{			
			switch (response.Status)
			{
				// Status 11 is ignored silently, 12 shows a yes-only message from the string
				// table, and any other status goes to the generic network error handler.
				case 11:
					break;
				case 12:
					MessageManager.AddMessage(MessageNormalData.CreateYes(CSSettingsV3.String.Get(27503)));
					break;
				default:
					CSMessage.NetError(request.Method, response.Status);
					break;
			}			
		}
		
		// Runs after both success and failure, so the display follows the server before the mask
		// is removed.
		yield return CoroutineV2.Single(HourAwardData.GetData()).Start();
		
		MainControl.Instance.HideMask(MainControl.MaskType.Empty);
	}
	
    public void OnClick()
    {
	    if (GameDatasManager.Get<HourAwardData>().State == HourAwardData.HourAwardStateType.Take)
		    CoroutineV2.Single(GetAward()).Start();
    }

}
