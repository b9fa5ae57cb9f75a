/*
 * Describes the announcement panel: the portrait prefab is used when MainControl reports portrait.
 * The show data holds the panel type, then the data list.
 */
using Common.Data;
using System.Collections.Generic;

public class UIRequest_LobbyAnnouncementPanel : UIRequest
{
	public override string Path => (!MainControl.Instance.IsPortrait) ? "Lobby/UI/LobbyAnnouncementPanel" : "Lobby/UI/LobbyAnnouncementPanel_Portrait";

	public UIRequest_LobbyAnnouncementPanel(LobbyAnnouncementPanel.PanelType type, List<SingleAnnouncementFullData> datas)
	{
		ShowData = new object[2]
		{
			type,
			datas
		};
	}
}
