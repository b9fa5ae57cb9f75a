/// <summary>
/// Empty subclass that takes all its bonus-state behaviour from BaseBonusState.
/// </summary>
public class BonusGameState_51: BaseBonusState
{
}
