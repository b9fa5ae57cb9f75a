/*
 * Online award announcement button that mirrors OnlineAwardData. It listens for time updates while
 * alive and shows a countdown, a background highlight and up to three markers counting claimable
 * awards. A click in the Take state claims through a masked coroutine that sends the request,
 * shows the obtained items or an error, and reloads the data.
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
	
public class AnnouncementOnlineAwardObj : BaseAnnouncementObj {	
	[HeavyDutyInspector.Comment("可領狀態", HeavyDutyInspector.CommentType.Info)]
	public GameObject[]		UIRemind;
	[HeavyDutyInspector.Comment("下一次領取時間", HeavyDutyInspector.CommentType.Info)]
	public GameObject		UITime;
	[HeavyDutyInspector.Comment("UIRemindBG", HeavyDutyInspector.CommentType.Info)]
	public GameObject		UIRemindBG;

	private void Awake()
	{
		OnlineAwardData.Event.AddCallback(UpdateOnlineAwardType.Time, UpdateTime);
	}

	private void OnDestroy()
	{
		OnlineAwardData.Event.RemoveCallback(UpdateOnlineAwardType.Time, UpdateTime);
	}

	public override void Initial()
	{
		base.Initial();

		ResetUIRemind();
		
		UpdateTime();
	}

	/// <summary>
	/// The final canReceive check overrides the countdown view. For example, time 120 with
	/// canReceive 2 first clears the markers and shows the timer, then sets On, lights markers 0
	/// and 1, and hides the timer.
	/// </summary>
	private void UpdateTime(object[] param = null)
	{
		var canReceive = GameDatasManager.Get<OnlineAwardData>().CanReceive;
		var time = GameDatasManager.Get<OnlineAwardData>().Time;
		if (time > 0)
		{
			ResetUIRemind();
			
			UITime.SetActive(true);
			UITime.transform.Find("TextTimer").GetComponent<Text>().text = time.ExFormatTimeHHMMSS();

			if (canReceive == 0)
			{
				SetState(StateType.Idle);
				UIRemindBG.SetActive(false);
			}
		}
		else
		{
			SetState(StateType.On);
			UITime.SetActive(false);
			UIRemindBG.SetActive(true);
		}

		if (canReceive > 0)
		{
			SetState(StateType.On);
			ResetUIRemind(canReceive);
			UITime.SetActive(false);
		}
	}

	/// <summary>
	/// Hides the first three markers and relights the indices below idx. An idx of 0 leaves all
	/// three hidden, and an idx above 3 lights all three. UIRemind needs at least three entries.
	/// </summary>
	private void ResetUIRemind(int idx = 0)
	{
		for (int i = 0; i < 3; i++)
		{
			UIRemind[i].SetActive(false);
			if (idx > 0 && i <= idx - 1 )
			{
				UIRemind[i].SetActive(true);
			}
		}
	}
	
	private System.Collections.IEnumerator GetAward()
	{
		MainControl.Instance.ShowMask(MainControl.MaskType.Empty);
		
		var request = new OnlineAward_GetRequest();
		yield return NetManager.SendAsync(request);
		var response = request.Result;
		
		if (response.IsValid)
		{
			ObtainItemPanel.ShowUI(
				MainControl.NowCanvas,
				ResourceManager.GetResoureItemsFromServer(response.Data["get"]),
				false
			);
			
			GameDatasManager.Get<OnlineAwardData>().SetData(0, 0);
		}
		else
		{			
			switch (response.Status)
			{
				// Status 11 is ignored; every other failure status goes to the network error
				// handler.
				case 11:
					break;
				default:
					CSMessage.NetError(request.Method, response.Status);
					break;
			}			
		}
		
		yield return CoroutineV2.Single(OnlineAwardData.GetData()).Start();
		
		MainControl.Instance.HideMask(MainControl.MaskType.Empty);
	}
	
    public void OnClick()
    {
	    if (GameDatasManager.Get<OnlineAwardData>().State == OnlineAwardData.OnlineAwardStateType.Take)
		    CoroutineV2.Single(GetAward()).Start();
    }
}
