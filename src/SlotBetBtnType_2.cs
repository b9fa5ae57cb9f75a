/*
 * Bet button row that adds a reward caption from the string id in the slot's RightStyle[1], plus
 * the slot's small icon set through LanguageMethod.SetSlotSmallIcon.
 */
using UnityEngine;
using System;
using Common.Settings;
using Common.Data;
using UnityEngine.UI;

public class SlotBetBtnType_2 : SlotBetBtnTypeBase
{

    [HeavyDutyInspector.Comment("獎勵文字", HeavyDutyInspector.CommentType.Info, 0)]
    public Text RewardTx;

    [HeavyDutyInspector.Comment("icon圖", HeavyDutyInspector.CommentType.Info, 0)]
    public RawImage Icon;

    public override void SetUI(SlotMachineData slotData, Action<object[]> callback)
    {
        // The base call sets slotID first, and both setTx and setIcon depend on it.
        base.SetUI(slotData, callback);

        setTx();
        setIcon();
    }
    #region 遊戲邏輯按鈕呼叫

    #endregion

    #region 更新內容

    protected override void setTx()
    {
        RewardTx.text = tipStr();
    }


    private string tipStr()
    {
        // RightStyle[1] is used as a string id.
        return CSSettingsV3.String.Get((int)rightStyle[1]);
    }
    #endregion

    protected override void setIcon()
    {
        LanguageMethod.SetSlotSmallIcon(slotID, Icon);
    }
}
