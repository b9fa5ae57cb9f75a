namespace Casino.Fish
{
    /// <summary>
    /// 子彈資料
    /// </summary>
    public class BulletData
    {
        /// <summary>
        /// 發射的塔位置
        /// </summary>
        public int FromIndex { get; private set; }

        /// <summary>
        /// 發射時的押注等級
        /// </summary>
        public int BetLevel { get; private set; }

        /// <summary>
        /// 武器種類
        /// </summary>
        public int WType { get; private set; }

        /// <summary>
        /// 目標: 以位置發射時為角度, 鎖定目標發射時為魚的SID
        /// </summary>
        public int TargetPoint { get; private set; }

        /// <summary>
        /// 子彈外觀編號 (依武器種類)
        /// </summary>
        public int BodyID { get { return WType; } }

        public BulletData(int fromIndex, int betLevel, int wType, int targetPoint)
        {
            this.FromIndex = fromIndex;
            this.BetLevel = betLevel;
            this.WType = wType;
            this.TargetPoint = targetPoint;
        }
    }
}
