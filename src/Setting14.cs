/*
 * Declares game 14's fixed settings: ID 14, a bonus game and slot background present, and the
 * three bundles it loads.
 */
using UnityEngine;

public class Setting14 : BaseSlotSetting
{
    public override bool IsHaveBonusGame
    {
        get
        {
            return true;
        }
    }

    public override int ID
    {
        get
        {
            // 游戏ID
            return 14;
        }
    }

    public override bool IsHaveSlotBg
    {
        get
        {
            return true;
        }
    }

    // 放入所有会用到的bundle名称
    public override string[] BoneBodys
    {
        get
        {
            // A new array is created on each read.
            return new[] { "SlotMain_14.psd", "SlotBonus_14_BG.jpg", "SlotBonus_14.psd", };
        }
    }
}
