using System.Collections;
using HeavyDutyInspector;
using UnityEngine;

public class Roller_31 : RollerType1
{
    [Comment("全盤同圖標(fm)的閃光", CommentType.Info)]
    public GameObject Flush;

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

    protected override void LoadNeedPrefab()
    {
        mcReelPrefab = Resources.Load("Slot/UI/Reel/ReelByRoller_31") as GameObject;
        mcSymbolPrefab = Resources.Load("Slot/UI/Symbol/McSymbolType_1") as GameObject;
    }

    /// <summary>
    /// 全盤同圖標(fm)且沒有中獎線時: 盤面每格一起演出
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
