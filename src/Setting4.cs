/// <summary>
/// Fixed settings for slot 4: ID 4, free spins with their own background on free-spin roller 4, and
/// one bone body file.
/// </summary>
public class Setting4 : BaseSlotSetting
{

    public override int ID { get { return 4; } }

    public override int FreeSpinRollerID { get { return 4; } }

    public override bool IsHaveFreeSpin { get { return true; } }

    public override bool IsHaveFreeSpinBg { get { return true; } }

    public override string[] BoneBodys
    {
        get
        {
            return new string[] {
                "SlotMain_4.psd"
            };
        }
    }

}
