namespace Casino.Fish
{
    /// <summary>
    /// 捕魚資源的路徑 (FishController.GetSource(類型, 編號) 讀取 類型 + 編號)
    /// </summary>
    public static class FishSourceType
    {
        /// <summary>
        /// 子彈外觀
        /// </summary>
        public const string BULLET = "Fish/Bullet/BulletBody_";

        /// <summary>
        /// 魚的外觀 (魚表 BodyId)
        /// </summary>
        public const string FISH = "Fish/FishBody/FishBoby_";

        /// <summary>
        /// 王魚出現
        /// </summary>
        public const string FISH_KING_COMMING = "Fish/Effect/FishKingComming_";

        /// <summary>
        /// 王魚死亡
        /// </summary>
        public const string FISH_KING_DEAD = "Fish/Effect/FishKingDead_";

        /// <summary>
        /// 技能
        /// </summary>
        public const string FISH_SKILL = "Fish/Effect/FishSkill_";

        /// <summary>
        /// 塔外觀
        /// </summary>
        public const string TOWER_STYLE = "Fish/Tower/TowerStyle_";
    }
}
