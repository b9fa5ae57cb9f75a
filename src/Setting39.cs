/// <summary>
/// Fixed settings for slot 39: its ID, a slot background, no language logo name, re-spin support
/// and two bone body files, with a new array returned on every BoneBodys read.
/// </summary>
public class Setting39 : BaseSlotSetting
{
    public override int ID { get { return 39; } }
    public override bool IsHaveSlotBg { get { return true; } }
    public override bool IsHaveLanguageLogoName { get { return false; } }
    public override bool IsHaveReSpin { get { return true; } }

    public override string[] BoneBodys
    {
        get
        {
            return new string[] {
                "SlotMain_39.psd","HQ_SlotMain_39.psd"
            };
        }
    }
}
