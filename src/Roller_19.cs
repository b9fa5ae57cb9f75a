using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 19號機台的滾輪: 三軸三列, 主角 (menAni) 與敵人老鼠 (mouseAni)、蝙蝠 (batAni), 進入小遊戲的轉場 (FadeIn1~3)
/// </summary>
public class Roller_19 : RollerType1
{
    /// <summary>
    /// GameInData 的 reel / slot 前面空著的軸數 (MainState_19.GetGameInData), 滾輪的軸從其後開始
    /// </summary>
    protected const int EmptyReelNum = 5;

    [HeavyDutyInspector.Comment("主角 (Animator)", HeavyDutyInspector.CommentType.Info)]
    public Animator menAni;

    [HeavyDutyInspector.Comment("敵人老鼠 (Animator)", HeavyDutyInspector.CommentType.Info)]
    public Animator mouseAni;

    [HeavyDutyInspector.Comment("敵人蝙蝠 (Animator)", HeavyDutyInspector.CommentType.Info)]
    public Animator batAni;

    [HeavyDutyInspector.Comment("轉場的 Tween 物件", HeavyDutyInspector.CommentType.Info)]
    public Transform tweenObj;

    [HeavyDutyInspector.Comment("轉場1~3 (各自第一個子物件下的第一個子物件是特效)", HeavyDutyInspector.CommentType.Info)]
    public GameObject FadeIn1;
    public GameObject FadeIn2;
    public GameObject FadeIn3;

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

    protected override void CreateReel(int layer, int index, ReelBase mcReelType)
    {
        //產生滑輪 (資料跳過前面空著的軸)
        mcReelType.CreateReel(_setting.ID, index, layer, SymbolContentSpaceXY[index - 1], ReelXY[index - 1]);
        mcReelType.SetReelContent(RollerData[EmptyReelNum + index - 1]);
        mcReelType.SetShowIndex(RollerRow1[EmptyReelNum + index - 1]);
        ReelDic.Add(index, mcReelType.gameObject);
    }

    /// <summary>
    /// 主角的動作 (0: J, 1: Q, 2: K, 3: A)
    /// </summary>
    public void SetMenAniState(int state)
    {
        if (menAni == null) return;
        menAni.SetInteger("state", state);
    }
}
