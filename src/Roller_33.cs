using System.Collections;
using System.Collections.Generic;
using HeavyDutyInspector;
using UnityEngine;

public class Roller_33 : RollerType1
{
    [Comment("倍數Wild的倍數動畫放這裡", CommentType.Info)]
    public GameObject allMultAniObj;

    /// <summary>
    /// 這一轉的倍數Wild: 盤面位置 => 倍數動畫名稱
    /// </summary>
    public Dictionary<int, string> allMultsAniList = new Dictionary<int, string>();

    /// <summary>
    /// 演出全部得分時一起演倍數動畫
    /// </summary>
    public bool bShowAllWinMultAni;

    /// <summary>
    /// 等待倍數動畫演完
    /// </summary>
    public bool bWaitAni;

    /// <summary>
    /// 這一轉的倍數Wild: 盤面位置 => 倍數
    /// </summary>
    protected Dictionary<int, int> _multIndex = new Dictionary<int, int>();

    /// <summary>
    /// 這一轉的JP群組 (伺服器的jg, 中JP時為32)
    /// </summary>
    protected int _jpGroup;

    protected override void SetParams()
    {
        RollerRowNum = 3;
        RollerColumnNum = 5;
        maskXY = new Vector2(0, 0);
        SymbolContentWH = new Vector2[] { new Vector2(182, 160), new Vector2(182, 160), new Vector2(182, 160), new Vector2(182, 160), new Vector2(182, 160) };
        SymbolWH = new Vector2[] { new Vector2(182, 160), new Vector2(182, 160), new Vector2(182, 160), new Vector2(182, 160), new Vector2(182, 160) };
        SymbolContentSpaceXY = new Vector3[] { new Vector2(0f, 163f), new Vector2(0f, 163f), new Vector2(0f, 163f), new Vector2(0f, 163f), new Vector2(0f, 163f) };
        ReelXY = new Vector3[] { new Vector2(-386, 163), new Vector2(-193, 163), new Vector2(0, 163), new Vector2(193, 163), new Vector2(386, 163) };
        ReadyHandSymbolType = new int[] { (int)MainState_33.SymbolType.Scatter };
        ReadyHandSymbolTypeOfNum = new int[] { 1 };
        WillShowReadyHandSymbolMaximum = new int[] { 1, 1, 1, 1, 1 };
        AllWinFreeGameSymbolNum = 3;
        WinFreeGameNum = 3;
        FreeGameSoundIsUp = true;
    }

    protected override void LoadNeedPrefab()
    {
        mcReelPrefab = Resources.Load("Slot/UI/Reel/ReelByRoller_33") as GameObject;
        mcSymbolPrefab = Resources.Load("Slot/UI/Symbol/McSymbolType_1") as GameObject;
    }

    public void ResetMultIndex()
    {
        _multIndex = new Dictionary<int, int>();
    }

    /// <summary>
    /// 伺服器的wild: {倍數: [盤面位置...]}
    /// </summary>
    public void setMultIndex(int index, int mult)
    {
        _multIndex[index] = mult;
        allMultsAniList[index] = "x" + mult;
    }

    public void GetRandomJp(int jpGroup, GameType type)
    {
        _jpGroup = jpGroup;
    }

    /// <summary>
    /// 中JP: 盤面上的JP圖標演出
    /// </summary>
    public IEnumerator showJpSymbolAni()
    {
        Json slot = _baseState.GameRunData["slot"];
        Json indexs = Json.Parse("[]");
        for (int i = 0; i < slot.Count; i++)
        {
            if ((int)slot[i] == (int)MainState_33.SymbolType.Jp)
            {
                indexs.AddItem(i);
            }
        }
        ShowSymBolAni(indexs);
        yield break;
    }
}
