using System.Collections;
using HeavyDutyInspector;
using UnityEngine;

public class Roller_34 : RollerType1
{
    [Comment("ReSpin 前後的過場", CommentType.Info)]
    public GameObject ReSpinChange;

    /// <summary>
    /// 疊起的Wild每移動一格的時間
    /// </summary>
    public float MoveWildTime = 0.5f;

    protected override void SetParams()
    {
        RollerRowNum = 3;
        RollerColumnNum = 5;
        maskXY = new Vector2(0, 0);
        SymbolContentWH = new Vector2[] { new Vector2(182, 160), new Vector2(182, 160), new Vector2(182, 160), new Vector2(182, 160), new Vector2(182, 160) };
        SymbolWH = new Vector2[] { new Vector2(182, 160), new Vector2(182, 160), new Vector2(182, 160), new Vector2(182, 160), new Vector2(182, 160) };
        SymbolContentSpaceXY = new Vector3[] { new Vector2(0f, 163f), new Vector2(0f, 163f), new Vector2(0f, 163f), new Vector2(0f, 163f), new Vector2(0f, 163f) };
        ReelXY = new Vector3[] { new Vector2(-386, 163), new Vector2(-193, 163), new Vector2(0, 163), new Vector2(193, 163), new Vector2(386, 163) };
        ReadyHandSymbolType = new int[] { (int)MainState_34.SymbolType.BONUS };
        ReadyHandSymbolTypeOfNum = new int[] { 1 };
        WillShowReadyHandSymbolMaximum = new int[] { 1, 1, 1, 1, 1 };
        AllWinFreeGameSymbolNum = 3;
        WinFreeGameNum = 3;
        FreeGameSoundIsUp = true;
        ReSpinChange.SetActive(false);
    }

    protected override void LoadNeedPrefab()
    {
        mcReelPrefab = Resources.Load("Slot/UI/Reel/McReelType_1") as GameObject;
        mcSymbolPrefab = Resources.Load("Slot/UI/Symbol/McSymbolType_1") as GameObject;
    }

    /// <summary>
    /// 進 ReSpin 前: 過場
    /// </summary>
    public IEnumerator BeforRespin()
    {
        RemoveAllSymBolAni();
        ReSpinChange.SetActive(true);
        yield return CoroutineV2.WaitTime(1f).Start(this);
    }

    /// <summary>
    /// ReSpin 結束回來: 收掉過場
    /// </summary>
    public IEnumerator AfterRespin()
    {
        ReSpinChange.SetActive(false);
        yield break;
    }

    /// <summary>
    /// 只露出一部份的疊起Wild往盤面內移動 (up 1: 從上方, 2: 從下方), 移完整軸為Wild
    /// </summary>
    public IEnumerator MoveWildAni(int up, int symIndex, int symId)
    {
        int reel = symIndex % RollerColumnNum + 1;
        int cells = up == 1 ? symId - (int)MainState_34.SymbolType.WILD1 : (int)MainState_34.SymbolType.WILD3 - symId;
        yield return CoroutineV2.Single(ReelMoveOneSymbolDistance(reel, up == 2, MoveWildTime * cells)).Start(this);
    }
}
