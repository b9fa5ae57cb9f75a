/*
 * Payment announcement button that reports the Payment type, starts idle, and opens the coin
 * payment panel on click.
 */
using Common.Data;

public class AnnouncementPaymentObj : BaseAnnouncementObj {
	
	public override LobbyBottomPanel.AnnouncementType Type
	{
		get { return LobbyBottomPanel.AnnouncementType.Payment; }
	}

	public override void Initial()
	{
		base.Initial();
		SetState(StateType.Idle);
	}

    public void OnClick()
    {
        PaymentPanel.ShowCoinUI(MainControl.NowCanvas);
    }	
}
