/*
 * Settings for slot 16: an ID of 16, flags turning on free spins, a free-spin background and
 * respins, and three skeleton file names. Roller_16 builds its jackpot state type from ID, so this
 * gives JpState_16.
 */
using UnityEngine;

public class Setting16 : BaseSlotSetting
{
    public Setting16()
    {
    }

    public override int ID
    {
        get { return 16; }
    }

    public override bool IsHaveFreeSpin
    {
        get { return true; }
    }

    public override bool IsHaveFreeSpinBg
    {
        get { return true; }
    }

    public override bool IsHaveReSpin
    {
        get { return true; }
    }

    public override string[] BoneBodys
    {
        get
        {
            // A new array is built on each read.
            return new string[]
            {
                //bone路徑(非必要是自己先抓再釋出到Resources->Skeleton內)
                "SlotBonus_16.psd", //bonus的
                "SlotMain_16.psd", //main的
                "SlotBonusBG_16.psd", //changeBg的
            };
        }
    }
}
