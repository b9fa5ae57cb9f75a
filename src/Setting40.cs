/*
 * Describes slot 40 to the shared slot code through fixed overrides. It declares ID 40, free
 * spins, a bonus game, main and free-spin backgrounds, no localised logo name, and two asset names
 * in BoneBodys. Free spins use roller ID 40, the slot's own ID.
 */
using UnityEngine;

public class Setting40 : BaseSlotSetting
{
    public override int ID
    {
        get
        {
            return 40;
        }
    }

    //是否有freespin
    public override bool IsHaveFreeSpin
    {
        get
        {
            return true;
        }
    }

    //是否有bonusgame
    public override bool IsHaveBonusGame
    {
        get
        {
            return true;
        }
    }

    //freeroller
    public override int FreeSpinRollerID
    {
        get
        {
            return 40;
        }
    }

    //底圖
    public override bool IsHaveSlotBg
    {
        get
        {
            return true;
        }
    }

    //freespin Bg
    public override bool IsHaveFreeSpinBg
    {
        get
        {
            return true;
        }
    }

    public override bool IsHaveLanguageLogoName
    {
        get
        {
            return false;
        }
    }

    public override string[] BoneBodys
    {
        get
        {
            // A new array is built on every read.
            return new string[] 
            {
                "SlotMain_40.psd","SlotBonus_40_BG.jpg"
            };
        }
    }
}
