/*
 * Announcement button that starts idle and runs a new custom-account registration action on each
 * click.
 */
using Common.Data;
using Common.Net;

public class AnnouncementCAccountObj : BaseAnnouncementObj {	

	public override void Initial()
	{
		base.Initial();
		SetState(StateType.Idle);
	}
	
	public void OnClick() {
		RegisterCustomAccount action = new RegisterCustomAccount ();
		action.Run(true);
	}
}
