public class BonusGameState_31 : BaseBonusState
{

}
