public class BonusGameState_35 : BaseBonusState
{

}
