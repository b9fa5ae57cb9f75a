using Engine.Stage;

public class LobbyStageRequest : StageRequest
{
	public LobbyStageRequest(bool isFromLogin)
	{
		Param = new object[] { isFromLogin };
	}

	public override SID Target => SID.LobbyController;
}
