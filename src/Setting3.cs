/*
 * Fixed settings for slot 3: ID 3, a bonus game, and the main and bonus background asset names as
 * BoneBodys.
 */
using UnityEngine;

public class Setting3 : BaseSlotSetting
{
    public override int ID
    {
        get
        {
            return 3;
        }
    }

    public override bool IsHaveBonusGame
    {
        get
        {
            return true;
        }
    }

    public override string[] BoneBodys
    {
        get
        {
            return new[]
            {
                "SlotMain_3.psd",
                "SlotBonus_3_BG.png"
            };
        }
    }
}
