namespace Casino.Card
{
    /// <summary>
    /// 牌桌動態效果的編號 (SourceSlotEffect 下子物件的名稱)
    /// </summary>
    public static class CardAction
    {
        /// <summary>開獎時的皇冠 (每個座位一個, 再一個大皇冠 crown)</summary>
        public const int _3011_Start_Draw = 0;
        /// <summary>發牌機與發出的六張牌</summary>
        public const int _3011_SendCard = 1;
        /// <summary>翻牌</summary>
        public const int _3011_FlipCard = 2;
        /// <summary>撲克牌的圖 (52 張與牌背)</summary>
        public const int _3011_CardSetting = 3;
    }
}
