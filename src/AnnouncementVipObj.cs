/*
 * VIP announcement button that reports the Vip type and opens the VIP exclusive benefit panel on
 * click.
 */
using Common.Data;

public class AnnouncementVipObj : BaseAnnouncementObj
{
    public override LobbyBottomPanel.AnnouncementType Type  { get { return LobbyBottomPanel.AnnouncementType.Vip; } }

    public void OnClick()
    {
        VIPExclusiveBenefitPanel.ShowUI(MainControl.NowCanvas);
    }
}
