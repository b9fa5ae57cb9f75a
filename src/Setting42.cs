/// <summary>
/// Fixed configuration for slot 42. Its id and free-spin roller id are both 42, it reports free
/// spins, respins and a slot background, and it lists two layered art files.
/// </summary>
public class Setting42 : BaseSlotSetting 
{
    public override int ID
    {
        get
        {
            return 42;
        }
    }

    public override int FreeSpinRollerID 
    {
        get 
        {
            return 42; 
        }
    }

    public override bool IsHaveFreeSpin 
    {
        get 
        {
            return true; 
        }
    }

    public override bool IsHaveReSpin
    {
        get 
        {
            return true; 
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
            return new string[] {
                "SlotMain_42.psd",
                "SlotChoicePageBg_42.psd",
            };
        }
    }
}
