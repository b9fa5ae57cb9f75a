/*
 * Settings for slot id 5: free spins enabled with roller id 5 and their own background, no logo,
 * and one bone body asset name.
 */
using System;

public class Setting5 : BaseSlotSetting
{
    public override int ID { get { return 5; } }

    public override int FreeSpinRollerID { get { return 5; } }

    public override bool IsHaveFreeSpin
    {
        get { return true; }
    }

    public override bool IsHaveFreeSpinBg
    {
        get { return true; }
    }

    public override bool IsHaveLogo
    {
        get { return false; }
    }

    /// <summary>
    /// A new one-element array is built on each read.
    /// </summary>
    public override String[] BoneBodys
    {
        get
        {
            return new String[]
            {
                "SlotMain_5.psd",
            };
        }
    }
}
