/*
 * Announcement button that starts idle and, on click, opens the coin payment panel with false as
 * its second argument.
 */
using Common.Data;

public class AnnouncementFirstPurchaseObj : BaseAnnouncementObj {	
	
	public override void Initial()
	{
		base.Initial();
		SetState(StateType.Idle);
	}

    public void OnClick()
    {
        PaymentPanel.ShowCoinUI(MainControl.NowCanvas, false);
    }	
}
