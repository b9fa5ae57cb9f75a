using Common.Data.HourAward;

/// <summary>
/// 紅利卡道具的圖示 (BonusCardEffect 飛行的道具): 圖示與數量
/// </summary>
public class BonusCardItemIcon : CountableItemIcon
{
}
