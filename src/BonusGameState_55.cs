/// <summary>
/// Declares a bonus state with no members beyond those of BaseBonusState.
/// </summary>
public class BonusGameState_55 : BaseBonusState
{
}
