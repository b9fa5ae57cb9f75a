using UnityEngine;

public class Setting31 : BaseSlotSetting
{
    public override int ID
    {
        get
        {
            return 31;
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
                "SlotMain_31.psd"
            };
        }
    }
}
