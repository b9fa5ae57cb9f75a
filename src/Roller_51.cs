using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using HeavyDutyInspector;

/// <summary>
/// 機台51的滾輪: 五軸三列, 左上方的倍率Wild與累積的選擇次數
/// </summary>
public class Roller_51 : RollerType1
{
    [Comment("TX 倍率WILD", CommentType.Info)]
    public Text TxWild;

    [Comment("TX 累積選擇次數 (它的父物件是整個次數框)", CommentType.Info)]
    public Text TxChoicTimes;

    /// <summary>
    /// 倍率Wild的特效編號
    /// </summary>
    private const int WildEffectID = 4;

    protected override void SetParams()
    {
        RollerRowNum = 3;
        RollerColumnNum = 5;

        maskXY = new Vector2(0f, -20f);

        SymbolContentWH = new Vector2[] {
            new Vector2(194f, 190f), new Vector2(194f, 190f), new Vector2(194f, 190f), new Vector2(194f, 190f), new Vector2(194f, 190f)
        };
        SymbolWH = new Vector2[] {
            new Vector2(194f, 190f), new Vector2(194f, 190f), new Vector2(194f, 190f), new Vector2(194f, 190f), new Vector2(194f, 190f)
        };
        SymbolContentSpaceXY = new Vector3[] {
            new Vector2(0f, 190f), new Vector2(0f, 190f), new Vector2(0f, 190f), new Vector2(0f, 190f), new Vector2(0f, 190f)
        };
        ReelXY = new Vector3[] {
            new Vector2(-407f, 190f), new Vector2(-204f, 190f), new Vector2(0f, 190f), new Vector2(203f, 190f), new Vector2(407f, 190f)
        };

        ReadyHandSymbolType = new int[] { (int)MainState_51.SymbolType.BONUS };
        ReadyHandSymbolTypeOfNum = new int[] { (int)MainState_51.SymbolType.BONUS };
        WillShowReadyHandSymbolMaximum = new int[] { 1, 1, 1, 1, 1 };

        NeedReelOneReadyHandSymbol = true;
        NeedContinuousReadyHandSymbol = true;
        AllWinFreeGameSymbolNum = 5;
        WinFreeGameNum = 3;
        FreeGameSoundIsUp = true;
    }

    /// <summary>
    /// 免費遊戲中得到倍率Wild (w): 顯示倍率與特效
    /// </summary>
    public IEnumerator WildEffectAni()
    {
        TxWild.text = "X" + (string)_baseState.GameRunData["w"];
        GameObject effect = gameObject.ExAddChild(_controller.GetSlotEffect(WildEffectID).GetChild(0).gameObject);
        effect.SetActive(true);
        yield return CoroutineV2.WaitTime(1.5f);
        Destroy(effect);
    }
}
