/*
 * Declares a bonus state that adds no members to BaseBonusState.
 */
using Common.Settings;
using DG.Tweening;
using Engine.GameDatas;
using UnityEngine;
using UnityEngine.UI;

public class BonusGameState_15 : BaseBonusState
{

}
