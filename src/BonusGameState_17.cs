/*
 * A bonus state that adds nothing to BaseBonusState beyond an empty constructor.
 */
using UnityEngine;

public class BonusGameState_17 : BaseBonusState
{
    public BonusGameState_17()
    {
    }
}
