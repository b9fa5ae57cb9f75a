/*
 * Activity announcement button that reports the Activity type, starts idle after base setup, and
 * opens the announcement list on click.
 */
using Common.Data;

public class AnnouncementActivityObj : BaseAnnouncementObj {	
	
	public override LobbyBottomPanel.AnnouncementType Type
	{
		get { return LobbyBottomPanel.AnnouncementType.Activity; }
	}

	public override void Initial()
	{
		base.Initial();
		SetState(StateType.Idle);
	}

    public void OnClick()
    {
	    LobbyAnnouncementListPanel.ShowUI(MainControl.NowCanvas);
    }	
}
