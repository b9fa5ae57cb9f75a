/*
 * Fixed settings for slot 29: ID 29, a slot background, and two asset names returned as BoneBodys.
 */
using UnityEngine;

public class Setting29 : BaseSlotSetting
{
    public override int ID
    {
        get
        {
            return 29;
        }
    }

    public override bool IsHaveSlotBg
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
            // A new array is built on every read.
            return new[]
            {
                "SlotMain_29.psd",
                "HQ_SlotMain_29.psd"
            };
        }
    }
}
