/*
 * Declares slot 15's settings: ID 15, with a slot background and a bonus game, and lists the four
 * bonus and main art file names that BoneBodys returns.
 */
using Common.Settings;
using UnityEngine;

public class Setting15 : BaseSlotSetting
{
    public override int ID
    {
        get { return 15; }
    }

    public override bool IsHaveSlotBg { get { return true; } }
    public override bool IsHaveBonusGame { get { return true; } }
    public override string[] BoneBodys
    {
        get
        {
            return new string[]
            {
                "SlotBonus_15.psd",
                "SlotBonus_15_02.png",
                "SlotBonus_15_BG.psd",
                "SlotMain_15.psd"
            };
        }
    }
}
