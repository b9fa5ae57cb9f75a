namespace Common.BalanceSystem
{
    /// <summary>
    /// 遊戲類型 (CasinoGameType.Get 的結果) 的常用值
    /// </summary>
    public static class CasinoGameTypeEnum
    {
        /// <summary>
        /// 拉霸機台
        /// </summary>
        public static readonly CasinoGameType.Type Slot = CasinoGameType.Type.Slot;
    }
}
