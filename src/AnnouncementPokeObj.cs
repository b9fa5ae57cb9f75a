/*
 * Announcement button whose click calls LobbyController.OnSlot(1001, 0) for full members and
 * otherwise queues a yes-only message from the string table.
 */
using Common.Data;
using Common.Settings;
using Engine.GameDatas;
using Engine.Message;

public class AnnouncementPokeObj : BaseAnnouncementObj {

    public void OnClick()
    {
	    if (GameDatasManager.Get<LoginData>().IsFullMember)
	    {
		    LobbyController.OnSlot(1001, 0);
	    }
	    else
	    {
		    var messageData = MessageNormalData.CreateYes(CSSettingsV3.String.Get(20862));
		    MessageManager.AddMessageAsync(messageData);
	    }
    }	
}
