using Common.Resource;

/// <summary>
/// 金錢資源
/// </summary>
public class MoneyItem : ResourceItem
{
    public MoneyItem(double count)
        : base(ResourceItemType.Money, 0, count)
    {
    }

    /// <summary>
    /// 金額
    /// </summary>
    public double Count
    {
        get { return Num; }
    }
}
