/*
 * Bonus-game state for slot 3, adding nothing to BaseBonusState.
 */
using UnityEngine;

public class BonusGameState_3 : BaseBonusState
{

}
