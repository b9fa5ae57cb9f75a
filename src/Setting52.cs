using UnityEngine;

public class Setting52 : BaseSlotSetting
{
    public override int ID
    {
        get
        {
            return 52;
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
                "SlotMain_52.psd"
            };
        }
    }
}
