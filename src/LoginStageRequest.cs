/*
 * A stage request that always targets the login controller.
 */
using Engine.Stage;

public class LoginStageRequest : StageRequest
{
	public override SID Target => SID.LoginController;
}
