/*
 * Announcement button that starts idle. A click first sends an FTUE marker for the bottom
 * phone-register button, then runs a normal phone registration.
 */
using Common.Data;
using Common.Net;
using EngineU5.NetManagerV2;

public class AnnouncementBindPhoneObj : BaseAnnouncementObj {	

	public override void Initial()
	{
		base.Initial();
		SetState(StateType.Idle);
	}
	
	public void OnClick() {
		NetManager.Send(new Ftue_SetRequest(Ftue_SetRequest.FtueType.BottomPhoneRegisterBtn));
		new RegisterPhone(RegisterPhone.Type.Normal).Run(true);
    }
}
