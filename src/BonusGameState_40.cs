/// <summary>
/// @file BonusGameState_40.cs
/// @brief Slot040 Bonus股票
/// @date created: 2018/12/20
/// </summary>
public class BonusGameState_40 : BaseBonusState {

}
