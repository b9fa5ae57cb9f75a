using Common.Resource;

/// <summary>
/// 點數卡: 編號 = 機台編號 * 100 + 押注等級
/// </summary>
public class BonusCardItem : ResourceItem
{
    /// <summary>
    /// 編號中機台編號的倍數
    /// </summary>
    public const int SlotIdBase = 100;

    public BonusCardItem(int id, int count)
        : base(ResourceItemType.BonusCard, id, count)
    {
    }

    /// <summary>
    /// 可以玩的機台編號
    /// </summary>
    public int SlotID
    {
        get { return GetSlotId(Id); }
    }

    /// <summary>
    /// 押注等級
    /// </summary>
    public int Level
    {
        get { return GetLevel(Id); }
    }

    /// <summary>
    /// 點數卡編號取機台編號
    /// </summary>
    public static int GetSlotId(int id)
    {
        return id / SlotIdBase;
    }

    /// <summary>
    /// 點數卡編號取押注等級
    /// </summary>
    public static int GetLevel(int id)
    {
        return id % SlotIdBase;
    }
}
