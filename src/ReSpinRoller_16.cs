using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ReSpin 的滿版滾輪 (Roller_16 建立): 盤面每格一個滾輪 (ReelByReSpinRoller_16), 用主遊戲的圖標
/// </summary>
public class ReSpinRoller_16 : RollerType1
{
    protected override void SetParams()
    {
        RollerRowNum = 4;
        RollerColumnNum = 5;
        maskXY = new Vector2(0f, -36f);
        SymbolContentWH = new Vector2[] { new Vector2(160f, 120f), new Vector2(160f, 120f), new Vector2(160f, 120f), new Vector2(160f, 120f), new Vector2(160f, 120f) };
        SymbolWH = new Vector2[] { new Vector2(160f, 120f), new Vector2(160f, 120f), new Vector2(160f, 120f), new Vector2(160f, 120f), new Vector2(160f, 120f) };
        SymbolContentSpaceXY = new Vector3[] { new Vector2(0f, 120f), new Vector2(0f, 120f), new Vector2(0f, 120f), new Vector2(0f, 120f), new Vector2(0f, 120f) };
        ReelXY = new Vector3[] { new Vector2(-346f, 178f), new Vector2(-174f, 178f), new Vector2(-2f, 178f), new Vector2(170f, 178f), new Vector2(342f, 178f) };
        ReadyHandSymbolType = new int[] { (int)MainState_16.SymbolType.JP };
        ReadyHandSymbolTypeOfNum = new int[] { 1 };
        WillShowReadyHandSymbolMaximum = new int[] { 1, 1, 1, 1, 1 };
        AllWinFreeGameSymbolNum = 5;
        WinFreeGameNum = 3;
        FreeGameSoundIsUp = true;
    }

    protected override void LoadNeedPrefab()
    {
        mcReelPrefab = Resources.Load<GameObject>("Slot/UI/Reel/ReelByReSpinRoller_16");
        mcSymbolPrefab = Resources.Load<GameObject>("Slot/UI/Symbol/McSymbolType_1");
    }

    /// <summary>
    /// 初始化: initData[0] = ReSpinState_16 的 GameInData (reel, slot)
    /// </summary>
    public override void SetData(object[] initData)
    {
        if (IsInit) return;

        var temp = gameObject.ExAddChild(_setting.SourceMainSymbol);
        var source = temp.GetComponent<SlotSymbolSource>();
        Symbols = source.Symbols;
        SymbolEffects = source.SymbolEffects;
        temp.SetActive(false);

        ReSetRollerData((Json)initData[0]);
        SetRoller();
        IsInit = true;
    }

    /// <summary>
    /// 每次進入 ReSpin 前換上這次的輪帶與起始位置
    /// </summary>
    public void ReSetRollerData(Json gameInData)
    {
        RollerData = gameInData["reel"];
        RollerRow1 = gameInData["slot"];
    }
}
