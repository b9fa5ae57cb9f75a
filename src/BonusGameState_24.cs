public class BonusGameState_24 : BaseBonusState
{
}
