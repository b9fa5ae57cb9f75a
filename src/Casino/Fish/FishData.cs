namespace Casino.Fish
{
    /// <summary>
    /// 魚的資料 (伺服器 fish.update 的 fish: [SID, 魚表編號, 路徑編號])
    /// </summary>
    public class FishData
    {
        /// <summary>
        /// 伺服器給的流水號
        /// </summary>
        public int SID { get; private set; }

        /// <summary>
        /// 魚表編號 (#fish_001#fish)
        /// </summary>
        public int Id { get; private set; }

        /// <summary>
        /// 路徑編號 (#fish_001#path)
        /// </summary>
        public int PathId { get; private set; }

        public FishData(Json data)
        {
            this.SID = (int)data[0];
            this.Id = (int)data[1];
            this.PathId = (int)data[2];
        }
    }
}
