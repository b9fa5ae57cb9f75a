using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 21號機台的滾輪 (六軸)
/// </summary>
public class Roller_21 : RollerType1
{
    /// <summary>
    /// 盤面框外的格子 (主遊戲沒有)
    /// </summary>
    public virtual List<int> WildIndexOutsideList { get { return new List<int>(); } }

    /// <summary>
    /// 這一轉伺服器的資料
    /// </summary>
    public Json ServerData
    {
        get { return _baseState.GameRunData; }
    }

    protected override void SetParams()
    {
        RollerRowNum = 3;
        RollerColumnNum = 6;

        maskXY = new Vector2(-150, -48);

        SymbolContentWH = new Vector2[] { new Vector2(150, 150), new Vector2(150, 150), new Vector2(150, 150),
            new Vector2(150, 150), new Vector2(150, 150), new Vector2(150, 150) };

        SymbolWH = new Vector2[] { new Vector2(150, 150), new Vector2(150, 150), new Vector2(150, 150),
            new Vector2(150, 150), new Vector2(150, 150), new Vector2(150, 150) };

        SymbolContentSpaceXY = new Vector3[] { new Vector2(0, 160), new Vector2(0, 160), new Vector2(0, 160),
            new Vector2(0, 160), new Vector2(0, 160), new Vector2(0, 160) };

        ReelXY = new Vector3[] { new Vector2(-382, 160), new Vector2(-229, 160), new Vector2(-76, 160),
            new Vector2(76, 160), new Vector2(229, 160), new Vector2(382, 160) };

        ReadyHandSymbolType = new int[] { (int)MainState_21.SymbolType.Scatter_A, (int)MainState_21.SymbolType.Scatter_B };
        ReadyHandSymbolTypeOfNum = new int[] { 1, 1 };

        WillShowReadyHandSymbolMaximum = new int[] { 1, 1, 1, 1, 1, 1 };

        AllWinFreeGameSymbolNum = 3;
        WinFreeGameNum = 3;
        FreeGameSoundIsUp = true;
    }

    public override IEnumerator Spin()
    {
        SlotCommonData.RollerEvent.AddCallback(RollerRunType.READY_HAND_RUN, ReadyHandAniRun);
        SlotCommonData.RollerEvent.AddCallback(RollerRunType.READY_HAND_STOP, ReadyHandAniStop);
        yield return base.Spin();
    }

    protected virtual void ReadyHandAniRun(object[] param = null)
    {
        Transform target = _controller.GetSlotEffect(1).Find("Column" + (int)param[0]);
        if (target != null)
        {
            target.gameObject.SetActive(true);
        }
    }

    protected virtual void ReadyHandAniStop(object[] param = null)
    {
        Transform target = _controller.GetSlotEffect(1).Find("Column" + (int)param[0]);
        if (target != null)
        {
            target.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 得到免費遊戲的Scatter表演
    /// </summary>
    public void ShowScatterSymBolAni(Json scatterIndex)
    {
        ShowSymBolAni(scatterIndex);
    }
}
