using System.Collections.Generic;

/// <summary>
/// 有收集代幣的輪軸: 停輪時答案的symbol上顯示這一格得到的代幣數
/// </summary>
public class CollectReelBase : ReelBase
{
    /// <summary>
    /// 收集用的輪軸編號 (主遊戲 1~5, 免費遊戲 6~10)
    /// </summary>
    public int CollectIndex { get; private set; }

    /// <summary>
    /// 這一轉各代幣類型在每一列得到的數量 (代幣類型 => 由上而下每列的數量)
    /// </summary>
    private Dictionary<int, int[]> _collectAns = new Dictionary<int, int[]>();

    public void SetCollectParam(int index)
    {
        CollectIndex = index;
    }

    public void SetCollectAns(Dictionary<int, int[]> tokenInfo)
    {
        _collectAns = tokenInfo;
    }

    public override void UpdateReelSymbols(int ans = -1)
    {
        base.UpdateReelSymbols(ans);
        var symbol = GetSymbolTypeByRollerIndex(SymbolDicInReelByInRollerIndex[1]) as SymbolHasTokenType1;
        if (symbol == null || symbol.CollectTokenObj == null)
        {
            return;
        }
        foreach (var item in _collectAns)
        {
            // 答案由下而上出現: 第一個答案是最下面一列
            int row = item.Value.Length - ShowAnsTimes;
            bool show = ans != -1 && row >= 0 && row < item.Value.Length;
            symbol.CheckCollectTokenNum(item.Key, show, show ? item.Value[row] : 0);
        }
    }
}
