/*
 * Announcement button that starts idle and runs a new Facebook registration action, passing true,
 * on each click.
 */
using Common.Data;
using Common.Net;

public class AnnouncementBindFacebookObj : BaseAnnouncementObj {	

	public override void Initial()
	{
		base.Initial();
		SetState(StateType.Idle);
	}
	
	public void OnClick() {
		RegisterFacebook action = new RegisterFacebook ();
		action.Run(true);
	}
}
