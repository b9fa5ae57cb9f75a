/// <summary>
/// 一個押注區的押注量: 全桌與自己
/// </summary>
public class BetData
{
    public double totalNum;
    public double playerNum;
}
