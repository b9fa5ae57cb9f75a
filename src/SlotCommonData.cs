using System.Collections.Generic;

/// <summary>
/// 機台共用資料
/// </summary>
public class SlotCommonData
{
    /// <summary>
    /// 一台機台的音效編號區間 (音效表編號 = 機台編號 * SoundIdBase + 預製音效編號)
    /// </summary>
    public const int SoundIdBase = 1000;

    /// <summary>
    /// 機台預製音效在音效表(CSSettingsV3.Sound)的編號
    /// </summary>
    /// <param name="slotId">機台編號</param>
    /// <param name="type">預製音效</param>
    /// <returns></returns>
    public static int GetSoundStartId(int slotId, SlotDefaultSound type)
    {
        return slotId * SoundIdBase + (int)type;
    }

    /// <summary>
    /// 機台要預先讀取的背景音樂 (音效表有的才讀)
    /// </summary>
    /// <param name="slotId">機台編號</param>
    /// <returns></returns>
    public static List<SlotDefaultSound> GetExBgSoundAry(int slotId)
    {
        var types = new List<SlotDefaultSound>
        {
            SlotDefaultSound.Bg,
            SlotDefaultSound.BigWinMusic,
            SlotDefaultSound.FreeSpinBg,
            SlotDefaultSound.BonusBg,
        };

        for (var type = SlotDefaultSound.ExBg1; type <= SlotDefaultSound.ExBg10; type++)
        {
            types.Add(type);
        }

        return types;
    }
}
