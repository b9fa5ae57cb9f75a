/*
 * Adds a bonus data slot and exposes the base state cast to BaseBonusState, which throws for other
 * types.
 */
using Common.Data;
using Common.Settings;
using Engine;
using UnityEngine;
using UnityEngine.UI;

public abstract class BaseSlotBonusGame : BaseGameUI
{
    protected Json _bonusDatas { get; set; }

    protected BaseBonusState _thisState { get { return (BaseBonusState)_baseState; } }
}
