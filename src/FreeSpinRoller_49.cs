/*
 * Configures the free-spin reel layout for slot 49 and clears its display between games. SetParams
 * fills the base roller's layout fields: 3 rows by 5 reels, 178-unit cells, per-reel offsets and
 * enlarged sizes for Wild, Bonus and SS symbols. It then hides the collect and hold-spin money
 * displays and attaches the hold-spin, top, background and per-cell light animations under the
 * controller's slot effect layers 3 to 6. InitialUI stops running coroutines, then removes symbol
 * animations, lines and the line-money amount.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 設定 滾輪 設定 / 移到到卷軸原始位子 / 停輪特效
/// </summary>
public class FreeSpinRoller_49 : Roller_49
{
    public GameObject ReelMask; // 滾輪的Mask
    /// <summary>
    /// Unlike the other animation fields, SetParams does not replace this reference with its inner
    /// object, so it keeps pointing at the outer object after being attached.
    /// </summary>
    public GameObject BackgroundAni; // 背景特效

    // 重排計算
    private int resetCount = 0;

    #region 初使化資料查詢

    /// <summary>
    /// Everything after setProbability looks up effect layers through _controller and uses the
    /// animation fields, so both must already be assigned when this runs.
    /// </summary>
    protected override void SetParams()
    {
        /* 出現 Linnum 的遮罩需考慮此數值 */
        // 要輪子輪出的符號張數
        RollerRowNum = 3;

        // 要輪出幾軸
        RollerColumnNum = 5;

        // 遮罩中間座標
        maskXY = new Vector2(0.0f, -42.0f);

        // 符號大小
        SymbolContentWH = new Vector2[] {
            new Vector2(178.0f, 178.0f),
            new Vector2(178.0f, 178.0f),
            new Vector2(178.0f, 178.0f),
            new Vector2(178.0f, 178.0f),
            new Vector2(178.0f, 178.0f)
        };

        // 符號裁剪顯示的圖片大小
        SymbolWH = new Vector2[] {
            new Vector2(178.0f, 178.0f),
            new Vector2(178.0f, 178.0f),
            new Vector2(178.0f, 178.0f),
            new Vector2(178.0f, 178.0f),
            new Vector2(178.0f, 178.0f)
        };

        // 符號間格的寬與長
        SymbolContentSpaceXY = new Vector3[] {
            new Vector2(0.0f, 178.0f),
            new Vector2(0.0f, 178.0f),
            new Vector2(0.0f, 178.0f),
            new Vector2(0.0f, 178.0f),
            new Vector2(0.0f, 178.0f)
        };

        // 對應計算結果
        // 每個滾輪X的位置要額外偏移
        ReelXY = new Vector3[] {
            new Vector2(-404.0f, 180.0f),
            new Vector2(-203.0f, 180.0f),
            new Vector2(0.0f, 180.0f),
            new Vector2(204.0f, 180.0f),
            new Vector2(405.0f, 180.0f)
        };

        // 設定符號特殊大小
        SymbolTypeWithWH = new System.Collections.Generic.Dictionary<int, Vector2>{
            { (int)MainState_49.SymbolType.Wild, new Vector2(206, 206) },
            { (int)MainState_49.SymbolType.Bonus, new Vector2(230, 230) },
            { (int)MainState_49.SymbolType.SS, new Vector2(210, 210) },
            { (int)MainState_49.SymbolType.SS_1, new Vector2(210, 210) },
            { (int)MainState_49.SymbolType.SS_2, new Vector2(210, 210) },
            { (int)MainState_49.SymbolType.SS_3, new Vector2(210, 210) },
            { (int)MainState_49.SymbolType.SS_4, new Vector2(210, 210) },
            { (int)MainState_49.SymbolType.SS_5, new Vector2(210, 210) },
            { (int)MainState_49.SymbolType.SS_10, new Vector2(210, 210) },
            { (int)MainState_49.SymbolType.SS_15, new Vector2(210, 210) },
            { (int)MainState_49.SymbolType.SS_20, new Vector2(210, 210) },
            { (int)MainState_49.SymbolType.SS_50, new Vector2(210, 210) },
            { (int)MainState_49.SymbolType.SS_100, new Vector2(210, 210) },
            { (int)MainState_49.SymbolType.SS_200, new Vector2(210, 210) },
            { (int)MainState_49.SymbolType.SS_250, new Vector2(210, 210) },
            { (int)MainState_49.SymbolType.SS_big, new Vector2(210, 210) },
            { (int)MainState_49.SymbolType.SS_super, new Vector2(210, 210) },
            { (int)MainState_49.SymbolType.SS_mega,  new Vector2(210, 210) },
        };
        // 出現 QuickStop 的符號
        ReadyHandSymbolType = new int[] {
        };

        // 出現 QuickStop 的 第三軸要出現幾隻
        ReadyHandSymbolTypeOfNum = new int[] {
        };

        // 除了第一軸外其他軸最多會顯示準備手特效的次數
        WillShowReadyHandSymbolMaximum = new int[5];

        // 到第幾軸時全部的符號都要特別處理
        AllWinFreeGameSymbolNum = 15;

        // 滾幾軸就要過場
        WinFreeGameNum = 3;

        // 報時時決定用男聲或女生 true是女聲 false是男聲
        FreeGameSoundIsUp = false;
        // 節奏設定
        setProbability();
        // Both displays start hidden; FreeSpinState_49.CheckCanRun turns the hold-spin money
        // display back on at the start of each free spin.
        setCollectObj(false);
        setHoldSpinMoneyObj(false);


        // The hold-spin animation goes under effect layer 5, then the field is repointed at its
        // first grandchild so later code drives that inner object. This block expects to run once
        // per roller, because afterwards the field no longer refers to the outer object.
        GameObjectExtension.ExAddChild(holdSpinAniObj, _controller.GetSlotEffect(5).gameObject, null, true);
        holdSpinAniObj = holdSpinAniObj.transform.GetChild(0).GetChild(0).gameObject;
        // The top animation goes under layer 4, and its inner object starts hidden.
        GameObjectExtension.ExAddChild(topAniObj, _controller.GetSlotEffect(4).gameObject, null, true);
        topAniObj = topAniObj.transform.GetChild(0).GetChild(0).gameObject;
        topAniObj.SetActive(false);
        GameObjectExtension.ExAddChild(BackgroundAni, _controller.GetSlotEffect(6).gameObject, null, true);
        // Only the inner object is hidden here; BackgroundAni itself keeps referencing the
        // attached outer object.
        BackgroundAni.transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
        // The hold-spin background shares effect layer 6 with BackgroundAni.
        GameObjectExtension.ExAddChild(holdSpinBackgroundAniObj, _controller.GetSlotEffect(6).gameObject, null, true);
        holdSpinBackgroundAniObj = holdSpinBackgroundAniObj.transform.GetChild(0).GetChild(0).gameObject;
        // 15 equals RollerRowNum × RollerColumnNum (3 × 5), so lightAniObj needs at least 15
        // children or GetChild throws.
        for (int i = 0; i < 15; i++)
        {
            GameObjectExtension.ExAddChild(lightAniObj.transform.GetChild(i).gameObject, _controller.GetSlotEffect(3).gameObject, null, true);
            // The inner light is switched on while its cell container is switched off, so enabling
            // container i later is enough to show that cell's light.
            lightAniObj.transform.GetChild(i).GetChild(0).GetChild(0).gameObject.SetActive(true);
            lightAniObj.transform.GetChild(i).gameObject.SetActive(false);
        }
    }

    #endregion


    /// <summary>
    /// 初始化滾輪
    /// </summary>
    /// <returns></returns>
    public override IEnumerator InitialUI()
    {
        //初始化UI
        CoroutineV2.StopCoroutinesBy(_baseState, true);
        // Coroutines owned by the state, this roller and the reel container are stopped before the
        // visuals are cleared, so no running animation redraws symbols or lines afterwards.
        CoroutineV2.StopCoroutinesBy(this, true);
        CoroutineV2.StopCoroutinesBy(AllReelObj, true);
        RollerMask.SetActive(false);
        RemoveAllSymBolAni();
        RemoveAniInSymbol();
        ChangeAniObj.ExRemoveAllChildren();
        HideAllLineObj();
        LineMoneyObj.SetActive(false);
        LineMoneyText.text = "0";
        // The coroutine completes in a single step.
        yield break;
    }
}
