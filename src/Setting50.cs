public class Setting50 : BaseSlotSetting
{
    public override int ID
    {
        get
        {
            return 50;
        }
    }

    public override int FreeSpinRollerID
    {
        get
        {
            return 50;
        }
    }

    public override bool IsHaveFreeSpin
    {
        get
        {
            return true;
        }
    }

    public override bool IsHaveBonusGame
    {
        get
        {
            return true;
        }
    }

    /// <summary>
    /// 聚寶盆裡的 Wild 數 (主遊戲與免費遊戲共用, 翻金幣開始時歸零)
    /// </summary>
    public int CurTreasureCount;
}
