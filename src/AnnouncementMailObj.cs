/*
 * Mail announcement button that shows the unread mail count. It refreshes the number on mail state
 * and receive events while alive and once at initial setup, and opens the mail panel on click.
 */
using Common.Data;
using Engine.GameDatas;
using UnityEngine;
using UnityEngine.UI;

public class AnnouncementMailObj : BaseAnnouncementObj {	
	[HeavyDutyInspector.Comment("信件數量", HeavyDutyInspector.CommentType.Info)]
	public Text				UIMailNum;

	public override LobbyBottomPanel.AnnouncementType Type
	{
		get { return LobbyBottomPanel.AnnouncementType.Mail; }
	}
	
	private void Awake()
	{
		MailData.MailEvent.AddCallback(UpdateMailType.State, UpdateMailNum);
		MailData.MailEvent.AddCallback(UpdateMailType.Receive, UpdateMailNum);
	}

	private void OnDestroy()
	{
		MailData.MailEvent.RemoveCallback(UpdateMailType.State, UpdateMailNum);
		MailData.MailEvent.RemoveCallback(UpdateMailType.Receive, UpdateMailNum);
	}

	public override void Initial()
	{
		base.Initial();

		UpdateMailNum();
	}

	/// <summary>
	/// The param argument is ignored, so the same method serves as the event callback and as the
	/// direct call from Initial.
	/// </summary>
	private void UpdateMailNum(object[] param = null)
	{
		var mailNum = GameDatasManager.Get<MailData>().GetNoReadMailNum();
		UIMailNum.text = mailNum.ToString();
    }	
	
    public void OnClick()
    {
        MailPanel.ShowUI(MainControl.NowCanvas);
    }	
}
