/// <summary>
/// Slot 47 settings: free spins with their own background, slot background, no language logo, and
/// three PSD assets.
/// </summary>
public class Setting47 : BaseSlotSetting {
  public override int ID => 47;
  public override bool IsHaveLanguageLogoName => false;
  public override bool IsHaveFreeSpin => true;
  public override bool IsHaveFreeSpinBg => true;
  public override bool IsHaveSlotBg => true;

  public override string[] BoneBodys => new[] { "SlotMain_47.psd", "SlotChoicePage_47.psd", "SlotChoicePageBG_47.psd" };
}
