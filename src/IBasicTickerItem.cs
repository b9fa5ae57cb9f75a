/// <summary>
/// 走馬燈的一個項目 (ITicker.ItemList)
/// </summary>
public interface IBasicTickerItem
{
}
