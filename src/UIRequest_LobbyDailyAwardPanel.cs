using UnityEngine;

public class UIRequest_LobbyDailyAwardPanel : UIRequest
{
    public override string Path
    {
        get
        {
            return "Lobby/UI/LobbyDailyAwardPanel";
        }
    }
}

[UIRequest(typeof(UIRequest_LobbyDailyAwardPanel), true)]
public partial class LobbyDailyAwardPanel : UIPanel
{
}
