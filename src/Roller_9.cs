using System.Collections;
using HeavyDutyInspector;
using UnityEngine;

public class Roller_9 : RollerType1
{
    [Comment("fadeIn", CommentType.Info)]
    public GameObject FadeIn;
    [Comment("fadeOut", CommentType.Info)]
    public GameObject FadeOut;
    [Comment("左玫瑰", CommentType.Info)]
    public GameObject Rose_L;
    [Comment("右玫瑰", CommentType.Info)]
    public GameObject Rose_R;

    /// <summary>
    /// 上一轉的盤面與變換資料 (進出免費遊戲時清掉)
    /// </summary>
    public Json PreSlotDatas;
    public Json PreConvDatas;

    protected override void SetParams()
    {
        RollerRowNum = 3;
        RollerColumnNum = 5;
        maskXY = new Vector2(0, 0);
        SymbolContentWH = new Vector2[] { new Vector2(182, 160), new Vector2(182, 160), new Vector2(182, 160), new Vector2(182, 160), new Vector2(182, 160) };
        SymbolWH = new Vector2[] { new Vector2(182, 160), new Vector2(182, 160), new Vector2(182, 160), new Vector2(182, 160), new Vector2(182, 160) };
        SymbolContentSpaceXY = new Vector3[] { new Vector2(0f, 163f), new Vector2(0f, 163f), new Vector2(0f, 163f), new Vector2(0f, 163f), new Vector2(0f, 163f) };
        ReelXY = new Vector3[] { new Vector2(-386, 163), new Vector2(-193, 163), new Vector2(0, 163), new Vector2(193, 163), new Vector2(386, 163) };
        ReadyHandSymbolType = new int[] { (int)MainState_9.SymbolType.Scatter };
        ReadyHandSymbolTypeOfNum = new int[] { 1 };
        WillShowReadyHandSymbolMaximum = new int[] { 1, 0, 1, 0, 1 };
        AllWinFreeGameSymbolNum = 3;
        WinFreeGameNum = 3;
        FreeGameSoundIsUp = true;
        FadeIn.SetActive(false);
        FadeOut.SetActive(false);
    }

    protected override IEnumerator ImplementShow()
    {
        CallAniOpen();
        yield break;
    }

    /// <summary>
    /// 主遊戲的開場效果: 盤面上的Wild於底圖撥放動畫
    /// </summary>
    protected virtual void CallAniOpen()
    {
        GameObjectExtension.ExRemoveAllChildren(BaseSymbolAniObj);
        ShowBaseSymBolAni(FilterBaseSymbolShow(returnGameInData()), returnGameInData());
    }

    /// <summary>
    /// 離開免費遊戲的過場
    /// </summary>
    public virtual IEnumerator FadeOutAni()
    {
        FadeIn.SetActive(false);
        FadeOut.SetActive(true);
        yield break;
    }

    /// <summary>
    /// 進場盤面 (依列由左至右)
    /// </summary>
    protected Json returnGameInData()
    {
        Json inData = _baseState.GameInData;
        Json slotData = Json.Parse("[]");
        for (int row = 0; row < RollerRowNum; row++)
        {
            for (int reel = 0; reel < RollerColumnNum; reel++)
            {
                Json symbols = inData["reel"][reel];
                slotData.AddItem(symbols[((int)inData["slot"][reel] + row) % symbols.Count]);
            }
        }
        return slotData;
    }

    /// <summary>
    /// 要於底圖撥放動畫的位置 (Wild)
    /// </summary>
    protected Json FilterBaseSymbolShow(Json slotData)
    {
        Json indexs = Json.Parse("[]");
        for (int i = 0; i < slotData.Count; i++)
        {
            if ((int)slotData[i] == (int)MainState_9.SymbolType.Wild)
            {
                indexs.AddItem(i);
            }
        }
        return indexs;
    }

    public override IEnumerator Spin()
    {
        SlotCommonData.RollerEvent.AddCallback(RollerRunType.READY_HAND_RUN, ReadyHandAniRun);
        SlotCommonData.RollerEvent.AddCallback(RollerRunType.READY_HAND_STOP, ReadyHandAniStop);
        return base.Spin();
    }

    private void ReadyHandAniRun(object[] param = null)
    {
        int reel = (int)param[0];
        _controller.GetSlotEffect(1).Find("Column" + reel).gameObject.SetActive(true);
    }

    private void ReadyHandAniStop(object[] param = null)
    {
        int reel = (int)param[0];
        _controller.GetSlotEffect(1).Find("Column" + reel).gameObject.SetActive(false);
    }
}
