/*
 * Daily award announcement button that mirrors the shared daily award countdown. It subscribes to
 * the time update event while alive, refreshes once at initial setup, and switches between a
 * countdown view and a claim reminder. A click opens the daily award panel.
 */
using Common.Data;
using Common.Net;
using Common.Settings;
using Engine.GameDatas;
using EngineU5.NetManagerV2;
using UnityEngine;
using UnityEngine.UI;
	
public class AnnouncementDailyAwardObj : BaseAnnouncementObj {	
	[HeavyDutyInspector.Comment("可領狀態", HeavyDutyInspector.CommentType.Info)]
	public GameObject		UIRemind;
	[HeavyDutyInspector.Comment("下一次領取時間", HeavyDutyInspector.CommentType.Info)]
	public Text				UITime;

	private void Awake()
	{
		DailyAwardData.Event.AddCallback(UpdateDailyAwardType.Time, UpdateTime);
	}

	private void OnDestroy()
	{
		DailyAwardData.Event.RemoveCallback(UpdateDailyAwardType.Time, UpdateTime);
	}

	public override void Initial()
	{
		base.Initial();

		UpdateTime();
	}

	/// <summary>
	/// A positive time shows the idle state with the formatted countdown. Zero or less switches to
	/// On, shows the reminder and hides the countdown's parent.
	/// </summary>
	private void UpdateTime(object[] param = null)
	{
		int time = GameDatasManager.Get<DailyAwardData>().Time;
		if (time > 0)
		{
			SetState(StateType.Idle);
			UIRemind.SetActive(false);
			UITime.transform.parent.gameObject.SetActive(true);
			UITime.text = time.ExFormatTimeHHMMSS();
		}
		else
		{
			SetState(StateType.On);
			UIRemind.SetActive(true);
			UITime.transform.parent.gameObject.SetActive(false);
		}
	}

    public void OnClick()
    {
	    LobbyDailyAwardPanel.ShowUI(MainControl.NowCanvas);
    }	
}
