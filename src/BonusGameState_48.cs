/// <summary>
/// Empty bonus state that inherits all of its behaviour from BaseBonusState.
/// </summary>
public class BonusGameState_48 : BaseBonusState {

}
