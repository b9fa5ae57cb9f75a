/// <summary>
/// Empty subclass that takes every bonus-state behaviour unchanged from BaseBonusState.
/// </summary>
public class BonusGameState_50 :BaseBonusState
{
}
