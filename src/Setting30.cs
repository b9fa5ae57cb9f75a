using UnityEngine;

public class Setting30 : BaseSlotSetting
{
    public override int ID
    {
        get
        {
            return 30;
        }
    }

    public override string[] BoneBodys
    {
        get
        {
            return new[]
            {
                "SlotMain_30.psd"
            };
        }
    }
}
