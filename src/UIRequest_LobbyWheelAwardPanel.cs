/// <summary>
/// Names the resource path used to open the lobby wheel award panel.
/// </summary>
public class UIRequest_LobbyWheelAwardPanel : UIRequest
{
    public override string Path
    {
        get { return "Lobby/UI/LobbyWheelAwardPanel"; }
    }
}
