/// <summary>
/// 43 轉輪: 6~9 軸是疊在 2~5 軸上的 Wild 轉輪
/// </summary>
public class ReelByRoller_43 : ReelBase
{
    // 一起組成大Wild的轉輪 (6 → 2, 8 → 4)
    public ReelByRoller_43 PartnerReel;

    // 整軸已是Wild
    private bool _isWild;

    public void SetWild(bool isWild)
    {
        _isWild = isWild;
    }

    /// <summary>
    /// Spin前還原
    /// </summary>
    public void RevertWild()
    {
        SetWild(false);
    }

    public int GetShowIndex()
    {
        return ShowIndex;
    }

    /// <summary>
    /// 顯示的symbol全是Wild就播大Wild動畫
    /// </summary>
    public bool CheckBigWildAni(bool beforeFreespin)
    {
        if (_isWild && !beforeFreespin)
            return false;

        for (int j = 2; j < SymbolNum; j++)
        {
            var symbol = GetSymbolTypeByRollerIndex(SymbolDicInReelByInRollerIndex[j]);
            if (!MainState_43.IsWildSymbol(symbol.NowType))
                return false;
        }
        SetWild(true);
        return true;
    }
}
