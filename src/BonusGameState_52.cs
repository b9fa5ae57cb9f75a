/// <summary>
/// Adds no members of its own; all behavior comes from BaseBonusState.
/// </summary>
public class BonusGameState_52 : BaseBonusState
{
}
