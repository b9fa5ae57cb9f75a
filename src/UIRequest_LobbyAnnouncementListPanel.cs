/// <summary>
/// Opens the announcement list panel prefab from a fixed path with empty show data.
/// </summary>
public class UIRequest_LobbyAnnouncementListPanel : UIRequest
{
	public override string Path => "Lobby/UI/LobbyAnnouncementListPanel";

	public UIRequest_LobbyAnnouncementListPanel()
	{
		ShowData = new object[0];
	}
}
