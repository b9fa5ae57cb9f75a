using System.Collections;
using HeavyDutyInspector;
using UnityEngine;

public class Roller_52 : RollerType1
{
    [Comment("全盤同圖標(fm)的閃光", CommentType.Info)]
    public GameObject Flush;

    [Comment("放symbol遮罩用", CommentType.Info)]
    public GameObject SymbolMaskObj;

    /// <summary>
    /// 第一次中獎線演出(之後輪播時為false)
    /// </summary>
    public bool LineWinFirstDynamic = true;

    /// <summary>
    /// 全盤同圖標時每格演出的時間
    /// </summary>
    public float AllSymbolAniTime = 1.5f;

    protected override void SetParams()
    {
        RollerRowNum = 3;
        RollerColumnNum = 5;
        maskXY = new Vector2(0, 0);
        SymbolContentWH = new Vector2[] { new Vector2(182, 160), new Vector2(182, 160), new Vector2(182, 160), new Vector2(182, 160), new Vector2(182, 160) };
        SymbolWH = new Vector2[] { new Vector2(182, 160), new Vector2(182, 160), new Vector2(182, 160), new Vector2(182, 160), new Vector2(182, 160) };
        SymbolContentSpaceXY = new Vector3[] { new Vector2(0f, 163f), new Vector2(0f, 163f), new Vector2(0f, 163f), new Vector2(0f, 163f), new Vector2(0f, 163f) };
        ReelXY = new Vector3[] { new Vector2(-386, 163), new Vector2(-193, 163), new Vector2(0, 163), new Vector2(193, 163), new Vector2(386, 163) };
        ReadyHandSymbolType = new int[0];
        ReadyHandSymbolTypeOfNum = new int[0];
        WillShowReadyHandSymbolMaximum = new int[] { 0, 0, 0, 0, 0 };
        AllWinFreeGameSymbolNum = 0;
        WinFreeGameNum = 0;
        FreeGameSoundIsUp = true;
        Flush.SetActive(false);
    }

    /// <summary>
    /// 全盤同圖標(fm): 閃光與盤面演出一起
    /// </summary>
    public IEnumerator FullWin()
    {
        Flush.SetActive(true);
        yield return CoroutineV2.WaitTime(AllSymbolAniTime).Start(this);
        Flush.SetActive(false);
    }

    /// <summary>
    /// 全盤同圖標(fm): 盤面每格一起演出
    /// </summary>
    public IEnumerator ShowAllSymbolAni()
    {
        Json indexs = Json.Parse("[]");
        for (int i = 0; i < RollerRowNum * RollerColumnNum; i++)
        {
            indexs.AddItem(i);
        }
        ShowSymBolAni(indexs);
        yield return CoroutineV2.WaitTime(AllSymbolAniTime).Start(this);
        RemoveAllSymBolAni();
    }
}
