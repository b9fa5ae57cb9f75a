/*
 * Rank announcement button that reports the Rank type and opens the rank panel on click.
 */
using Common.Data;

public class AnnouncementRankObj : BaseAnnouncementObj
{
    public override LobbyBottomPanel.AnnouncementType Type  { get { return LobbyBottomPanel.AnnouncementType.Rank; } }

    public void OnClick()
    {
        RankPanel.ShowUI(MainControl.NowCanvas);
    }
}
