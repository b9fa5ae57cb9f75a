/*
 * Community announcement button that keeps the base setup and opens the friend panel on its
 * Facebook list tab when clicked.
 */
using Common.Data;

public class AnnouncementCommunityObj : BaseAnnouncementObj
{
    public override LobbyBottomPanel.AnnouncementType Type
    {
        get { return LobbyBottomPanel.AnnouncementType.Community; }
    }
    
    public void OnClick()
    {
        FriendPanel.ShowUI(MainControl.NowCanvas, FriendPanel.SubPanelType.FBList);
    }
}
