/// <summary>
/// Settings for slot 1001: it has no language-specific logo name and two PSD body files, and its
/// loading steps are listed as background, logo, slot sources and PSDs.
/// </summary>
public class Setting1001 : BaseSlotSetting
{
    public override int ID { get { return 1001; } }
    public override bool IsHaveLanguageLogoName { get { return false; } }

    public override string[] BoneBodys { get { return new string[] { "Poke1.psd", "PokeExplain.psd" }; } }

    protected override void InitLoadingList()
    {
        _loadList = new System.Collections.Generic.List<System.Func<System.Collections.IEnumerator>>()
        {
            () => LoadLoadBG(),
            () => LoadLogo(),
            () => LoadSlotSource(),
            () => LoadPSD(),
        };
    }
}
