public class BonusGameState_13 : BaseBonusState
{

}
