/// <summary>
/// Slot028 Bonus 翻金幣 (4 輪以上金輪開的 SlotBonusGame_28)
/// </summary>
public class BonusGameState_28 : BaseBonusState
{
}
