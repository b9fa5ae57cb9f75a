/*
 * Bet button row with two caption entries, chosen by RightStyle[1] and RightStyle[2]. Each entry's
 * first value picks a layout: type 1 shows the two-line container and loads the token icons, and
 * type 2 shows the one-line container. Both entries set both containers, so the second entry's
 * type decides which container stays visible.
 */
using UnityEngine;
using System;
using Common.Settings;
using Common.Data;
using UnityEngine.UI;
using Engine.Utility;


public class SlotBetBtnType_3 : SlotBetBtnTypeBase
{

    [HeavyDutyInspector.Comment("獎勵文字兩條款-上.下", HeavyDutyInspector.CommentType.Info, 0)]
    public Text[] RewardDoubleTx;
    [HeavyDutyInspector.Comment("獎勵文字一條款-上.下", HeavyDutyInspector.CommentType.Info, 0)]
    public Text[] RewardTx;

    [HeavyDutyInspector.Comment("icon圖", HeavyDutyInspector.CommentType.Info, 0)]
    public RawImage[] Icon;

    [HeavyDutyInspector.Comment("文字說明的容器", HeavyDutyInspector.CommentType.Info, 0)]
    public GameObject[] TxObj;

    public override void SetUI(SlotMachineData slotData, Action<object[]> callback)
    {
        base.SetUI(slotData, callback);

        setTx();
    }
    #region 遊戲邏輯按鈕呼叫
    #endregion

    #region 更新內容

    protected override void setTx()
    {
        // i + 1 maps to RightStyle entries 1 and 2.
        for (int i = 0; i < 2; i++)
        {
            //第一排文字接第二排
            setTxType(i + 1);
        }
    }


    private string tipStr()
    {
        return string.Empty;
    }
    protected override void setIcon()
    {
        for (int i = 0; i < 2; i++)
        {
            // Both icons load the same token texture, chosen by slotID.
            Icon[i].ExSetTexture(string.Format("images/Lobby/SlotSelectMachine/token/{0}", slotID), 1, Engine.Datas.StorageType.WeakSave, null);
        }

    }
    private void setTxType(int idx)
    {
        // An entry is laid out as [type, stringId, stringId]. Any type other than 1 or 2 changes
        // nothing.
        int rightType = (int)rightStyle[idx][0];
        switch (rightType)
        {
            case 1:
                TxObj[0].SetActive(true);
                TxObj[1].SetActive(false);
                setDoubleTx(idx, rightType);
                setIcon();
                break;

            case 2:
                TxObj[0].SetActive(false);
                TxObj[1].SetActive(true);
                setsingleTx(idx);
                break;
        }
    }

    private void setDoubleTx(int idx ,int type)
    {
        for (int i = 0; i < 2; i++)
        {
            // Entry 1 fills RewardDoubleTx[0] and [1] from values 1 and 2; entry 2 fills [2] and
            // [3].
            RewardDoubleTx[(idx - 1) * 2 + i].text = tipStr((int)rightStyle[idx][i + 1]);
        }
    }

    private void setsingleTx(int idx)
    {
        // Entry 1 writes RewardTx[0] and entry 2 writes RewardTx[1], both from value 1.
        RewardTx[idx - 1].text = tipStr((int)rightStyle[idx][1]);
    }

    private string tipStr(int id) 
    {
        return CSSettingsV3.String.Get(id);
    }
    #endregion
}
