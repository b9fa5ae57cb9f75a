public class BonusGameState_58 : BaseBonusState
{
}
