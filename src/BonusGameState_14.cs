/*
 * Declares game 14's bonus state, which inherits all its behaviour from BaseBonusState.
 */
using Common.Settings;
using UnityEngine;

public class BonusGameState_14 : BaseBonusState
{
}
