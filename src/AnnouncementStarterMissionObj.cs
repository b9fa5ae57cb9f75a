/*
 * Starter mission announcement button that shows a claim reminder when a reward is claimable and
 * otherwise a countdown. It listens for mission completion and remaining-time events while alive,
 * and opens the starter mission panel on click. Initial feeds the current CanReceive flag through
 * the same path as the completion event.
 */
using Common.Data;
using Common.Net;
using Common.Settings;
using Engine.GameDatas;
using Engine.Resource;
using EngineU5.NetManagerV2;
using UnityEngine;
using UnityEngine.UI;

public class AnnouncementStarterMissionObj : BaseAnnouncementObj
{
    [HeavyDutyInspector.Comment("任務倒數時間", HeavyDutyInspector.CommentType.Info)]
    public Text UITime;
	[HeavyDutyInspector.Comment("倒數時間", HeavyDutyInspector.CommentType.Info)]
	public GameObject UITimeObj;
	[HeavyDutyInspector.Comment("領獎提示", HeavyDutyInspector.CommentType.Info)]
	public GameObject UIRemind;
    
    private bool _hasReward = false;
    
    private void Awake()
    {
	    MissionData.Event.AddCallback(UpdateMissionType.StarterMissionComplete, UpdateReward);
	    MissionData.Event.AddCallback(UpdateMissionType.StarterMissionTime, UpdateTime);
    }

    private void OnDestroy()
    {
	    MissionData.Event.RemoveCallback(UpdateMissionType.StarterMissionComplete, UpdateReward);
	    MissionData.Event.RemoveCallback(UpdateMissionType.StarterMissionTime, UpdateTime);
    }
    
    public override void Initial()
    {
        base.Initial();
        UpdateReward(new object[] {GameDatasManager.Get<MissionData>().CanReceive});
    }

    public void OnClick()
    {
        StarterMissionPanel.ShowUI(MainControl.NowCanvas);
    }

    /// <summary>
    /// param[0] is the claimable flag. When it is false, the countdown object is shown only if
    /// remaining time is positive, and it is not hidden on this path.
    /// </summary>
    private void UpdateReward(object[] param)
    {
	    if ((bool)param[0])
	    {
		    UIRemind.SetActive(true);
		    UITimeObj.SetActive(false);
		    SetState(StateType.On);
	    }
	    else
	    {
		    UIRemind.SetActive(false);
		    SetState(StateType.Idle);
		    if (GameDatasManager.Get<MissionData>().StarterRemainTime > 0)
		    {
			    UITimeObj.SetActive(true);
		    }
	    }
    }

    private void UpdateTime(object[] param)
    {
	    // While a reward is claimable the reminder view stays in place and time ticks are ignored.
	    if (GameDatasManager.Get<MissionData>().CanReceive)
	    {
		    return;
	    }
	    
	    var remainTime = GameDatasManager.Get<MissionData>().StarterRemainTime;
	    if (remainTime > 0)
	    {
		    UITimeObj.SetActive(true);
		    // The remaining time is divided by 86400 and truncated. For example, 90000 gives 1 and
		    // uses the first format, while 50000 gives 0 and falls back to the hours-minutes
		    // format.
		    var hours = remainTime / 60 / 60 / 24;
		    if (hours > 0)
		    {
			    UITime.text = string.Format(CSSettingsV3.String.Get(26312), hours);
		    }
		    else
		    {
			    UITime.text = string.Format(CSSettingsV3.String.Get(26313), remainTime.ExFormatTimeHHMM());
		    }
	    }
    }
}
