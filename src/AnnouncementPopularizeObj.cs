/*
 * Announcement button that starts idle and opens the friend panel on its popularize-code tab when
 * clicked.
 */
using Common.Data;

public class AnnouncementPopularizeObj : BaseAnnouncementObj {	
	
	public override void Initial()
	{
		base.Initial();
		SetState(StateType.Idle);
	}

    public void OnClick()
    {
        FriendPanel.ShowUI(MainControl.NowCanvas, FriendPanel.SubPanelType.PopularizeCode);
    }	
}
