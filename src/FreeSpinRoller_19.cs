using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 19號機台小遊戲的滾輪 (三軸三列): 小遊戲A / 小遊戲B, 小遊戲B收集 SC 的能量條 (等級 1~3 各有獎勵)
/// </summary>
public class FreeSpinRoller_19 : RollerType1
{
    /// <summary>
    /// 小遊戲種類 (主遊戲 free[2])
    /// </summary>
    public enum FreeSpinMode
    {
        BonusA = 1,
        BonusB,
    }

    /// <summary>
    /// 小遊戲B: 一轉至少要有的 SC 數 (Level1), 累計到各等級的 SC 數
    /// </summary>
    public enum LevelOptions
    {
        Level1 = 3,
        Level2 = 6,
        Level3 = 9,
    }

    [HeavyDutyInspector.Comment("小遊戲B: 能量條動畫 (EnergyBar)", HeavyDutyInspector.CommentType.Info)]
    public Animator BarAni;

    [HeavyDutyInspector.Comment("小遊戲B: 各等級得獎的特效 (子物件 0~2)", HeavyDutyInspector.CommentType.Info)]
    public GameObject BonusBAwardAni;

    [HeavyDutyInspector.Comment("小遊戲B: 各等級未領的圖", HeavyDutyInspector.CommentType.Info)]
    public GameObject[] BonusBPics;

    [HeavyDutyInspector.Comment("小遊戲B: 獎勵金額", HeavyDutyInspector.CommentType.Info)]
    public Text BonusBRewardText;

    [HeavyDutyInspector.Comment("小遊戲B: 目前收集的 SC 數", HeavyDutyInspector.CommentType.Info)]
    public Text BonusBNowText;

    /// <summary>
    /// 目前的小遊戲
    /// </summary>
    public FreeSpinMode nowMode { get; set; }

    /// <summary>
    /// 小遊戲B: 累計收集的 SC 數
    /// </summary>
    public int BonusBTotalCount { get; private set; }

    /// <summary>
    /// 小遊戲B: 目前等級 (0~3)
    /// </summary>
    public int BonusBNowLevel { get; private set; }

    /// <summary>
    /// 小遊戲B: 是否表演得獎 (有等級時)
    /// </summary>
    public bool BonusBShowReard
    {
        get { return nowMode == FreeSpinMode.BonusB && BonusBNowLevel > 0; }
    }

    protected override void SetParams()
    {
        RollerRowNum = 3;
        RollerColumnNum = 3;

        maskXY = new Vector2(0, -40);

        SymbolContentWH = new Vector2[3]
        {
            new Vector2(180, 150), new Vector2(180, 150), new Vector2(180, 150)
        };

        SymbolWH = new Vector2[3]
        {
            new Vector2(180, 150), new Vector2(180, 150), new Vector2(180, 150)
        };

        SymbolContentSpaceXY = new Vector3[3]
        {
            new Vector2(0, 152), new Vector2(0, 152), new Vector2(0, 152)
        };

        ReelXY = new Vector3[3]
        {
            new Vector2(-190, 152), new Vector2(0, 152), new Vector2(190, 152)
        };

        ReadyHandSymbolType = new[] { (int)MainState_19.SymbolType.BonusA, (int)MainState_19.SymbolType.BonusB };
        ReadyHandSymbolTypeOfNum = new[] { 1, 1 };
        WillShowReadyHandSymbolMaximum = new[] { 1, 1, 1 };

        AllWinFreeGameSymbolNum = 3;
        WinFreeGameNum = 2;
        FreeGameSoundIsUp = true;
    }

    protected override void LoadNeedPrefab()
    {
        mcReelPrefab = (GameObject)Resources.Load("Slot/UI/Reel/ReelByRoller_19");
        mcSymbolPrefab = (GameObject)Resources.Load("Slot/UI/Symbol/McSymbolType_1");
    }

    /// <summary>
    /// 小遊戲B: 加上這一轉的 SC 數, 依累計數算出等級
    /// </summary>
    public void BonusBTotalCountAdd(int count)
    {
        BonusBTotalCount += count;
        int level = 0;
        if (BonusBTotalCount >= (int)LevelOptions.Level1) level = 1;
        if (BonusBTotalCount >= (int)LevelOptions.Level2) level = 2;
        if (BonusBTotalCount >= (int)LevelOptions.Level3) level = 3;
        BonusBNowLevel = level;
    }

    /// <summary>
    /// 小遊戲B: 顯示目前收集數
    /// </summary>
    public void setBonusBNowText()
    {
        if (BonusBNowText != null) BonusBNowText.text = BonusBTotalCount.ToString();
    }

    /// <summary>
    /// 小遊戲B: ReSpin 開始時, 收集數與等級從 0 開始
    /// </summary>
    public void ClearBonusB()
    {
        BonusBTotalCount = 0;
        BonusBNowLevel = 0;
        setBonusBNowText();
        resetRespininfo();
    }

    /// <summary>
    /// 重置 ReSpin 的表演 (各等級的圖、得獎特效、能量條動畫), 收集數不變
    /// </summary>
    public void resetRespininfo()
    {
        if (BonusBPics != null)
        {
            foreach (var pic in BonusBPics)
            {
                if (pic != null) pic.SetActive(true);
            }
        }
        if (BonusBAwardAni != null)
        {
            for (int i = 0; i < BonusBAwardAni.transform.childCount; i++)
            {
                BonusBAwardAni.transform.GetChild(i).gameObject.SetActive(false);
            }
            BonusBAwardAni.SetActive(false);
        }
        if (BarAni != null) BarAni.gameObject.SetActive(false);
    }
}
