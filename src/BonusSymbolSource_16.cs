using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Prefab component that JpRoller_16 reads its bonus sprites and effects from.
/// </summary>
public class BonusSymbolSource_16 : MonoBehaviour
{
    [Comment("BonusSymbols", CommentType.Info)]
    public Sprite[] BonusSymbols;

    [Comment("BonusSymbols特效", CommentType.Info)]
    public GameObject[] BonusSymbolEffects;



}
