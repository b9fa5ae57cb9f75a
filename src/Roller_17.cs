using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 17號機台的滾輪: 魔術師 (EffectMan) 和他的帽子 (Hat_Ani), 組合獎 (combin) 和轉場字幕 (TranAni)
/// </summary>
public class Roller_17 : RollerType1
{
    /// <summary>
    /// 圖標 (_SS: 帶星星的圖標, 圖標 + 30)
    /// </summary>
    public enum SymbolType
    {
        JACKPOT = 1,
        SCATTER,
        BIG,
        BONUS,
        FREE,
        WILD,
        SA,
        SB,
        SC,
        SD,
        SE,
        A,
        K,
        Q,
        J,
        Num_10,
        Num_9,
        MONEY_1,
        MONEY_2,
        MONEY_3,
        MONEY_4,
        MONEY_5,
        MONEY_6,
        MONEY_7,
        MONEY_8,
        MONEY_9,
        MONEY_10,
        MONEY_11,
        MONEY_12,
        MONEY_13,

        JACKPOT_SS, // 31
        SCATTER_SS,
        BIG_SS,
        BONUS_SS,
        FREE_SS,
        WILD_SS,
    }

    [HeavyDutyInspector.Comment("魔術師的容器", HeavyDutyInspector.CommentType.Info)]
    public GameObject EffectMan;

    [HeavyDutyInspector.Comment("魔術師身後特效的容器", HeavyDutyInspector.CommentType.Info)]
    public GameObject EffectAni;

    [HeavyDutyInspector.Comment("帽子 (Animator: HatFloat1~3, Hat + 帽子編號)", HeavyDutyInspector.CommentType.Info)]
    public GameObject Hat_Ani;

    [HeavyDutyInspector.Comment("轉場字幕", HeavyDutyInspector.CommentType.Info)]
    public GameObject TranAni;

    /// <summary>
    /// 沒有資料時的帽子
    /// </summary>
    protected int initHatID = 47;

    /// <summary>
    /// 目前的帽子
    /// </summary>
    public int CurHatID { get; private set; }

    protected override void SetParams()
    {
        RollerRowNum = 3;
        RollerColumnNum = 5;

        maskXY = new Vector2(134, -40);

        SymbolContentWH = new Vector2[5]
        {
            new Vector2(174, 150), new Vector2(174, 150), new Vector2(174, 150), new Vector2(174, 150), new Vector2(174, 150)
        };

        SymbolWH = new Vector2[5]
        {
            new Vector2(174, 150), new Vector2(174, 150), new Vector2(174, 150), new Vector2(174, 150), new Vector2(174, 150)
        };

        SymbolContentSpaceXY = new Vector3[5]
        {
            new Vector2(0, 152), new Vector2(0, 152), new Vector2(0, 152), new Vector2(0, 152), new Vector2(0, 152)
        };

        ReelXY = new Vector3[5]
        {
            new Vector2(-368, 152), new Vector2(-184, 152), new Vector2(0, 152), new Vector2(184, 152), new Vector2(368, 152)
        };

        LayerNum = 2;

        SymbolTypeInLayer = new Dictionary<int, int>()
        {
            {(int)SymbolType.JACKPOT, 2},
            {(int)SymbolType.SCATTER, 2},
            {(int)SymbolType.BIG, 2},
            {(int)SymbolType.BONUS, 2},
            {(int)SymbolType.FREE, 2},
            {(int)SymbolType.WILD, 2},
        };

        ReadyHandSymbolType = new[] { (int)SymbolType.SCATTER };
        ReadyHandSymbolTypeOfNum = new[] { 1 };
        WillShowReadyHandSymbolMaximum = new[] { 1, 0, 1, 0, 1 };

        AllWinFreeGameSymbolNum = 5;
        WinFreeGameNum = 3;
        FreeGameSoundIsUp = true;

        if (EffectMan.transform.childCount == 0)
        {
            EffectMan.ExAddChild(_controller.GetSlotEffect(2).GetChild(0).gameObject);
        }
        TranAni.SetActive(false);
    }

    /// <summary>
    /// 換上這一轉的帽子
    /// </summary>
    public IEnumerator ShowCurHat(int hatID)
    {
        CurHatID = hatID > 0 ? hatID : initHatID;
        Hat_Ani.GetComponent<Animator>().Play("Hat" + CurHatID);
        yield break;
    }

    /// <summary>
    /// 魔術師的動作 (1: 平常, 2: 得獎, 3: 收集)
    /// </summary>
    public virtual IEnumerator CallManEffect(int id)
    {
        Animator ani = EffectMan.GetComponentInChildren<Animator>();
        if (id == 2)
        {
            yield return ani.ExStateNameAnimationAndWait("man01_" + id);
        }
        Hat_Ani.GetComponent<Animator>().Play("HatFloat" + id);
        ani.Play("man01_0" + id);
    }

    /// <summary>
    /// 轉場字幕: 顯示文字 time 秒
    /// </summary>
    public IEnumerator CallTranAni(bool show, string text, float time)
    {
        TranAni.GetComponentInChildren<Text>().text = text;
        TranAni.SetActive(show);
        if (!show)
        {
            yield break;
        }
        yield return CoroutineV2.WaitTime(time).Start(this);
        TranAni.SetActive(false);
    }

    /// <summary>
    /// 一個組合獎 ([[位置], 金額]) 的表演, 同 Scatter (一筆)
    /// </summary>
    public IEnumerator CombinWin(Json combinData)
    {
        Json combins = Json.Parse("[]");
        combins.AddItem(combinData);
        yield return CoroutineV2.Single(ScatterWin(combins)).Start(this);
    }

    /// <summary>
    /// 所有組合獎的表演, 同 Scatter
    /// </summary>
    public IEnumerator AllCombinWin(Json combinData, double money)
    {
        yield return CoroutineV2.Single(AllScatterWin(combinData, money)).Start(this);
    }
}
