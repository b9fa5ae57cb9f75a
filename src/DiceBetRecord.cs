/// <summary>
/// 骰寶一局開出的三顆骰子 (沒有記錄時都是 0)
/// </summary>
public class DiceBetRecord
{
    public int dice1;
    public int dice2;
    public int dice3;
    /// <summary>圍骰 (三顆相同)</summary>
    public bool bCofferdam;
    /// <summary>大 (點數和大於 10)</summary>
    public bool bBig;
}
