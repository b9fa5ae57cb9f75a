namespace Casino.Fish
{
    /// <summary>
    /// 捕魚 Stage
    /// </summary>
    public class FishController : BaseStage
    {
        /// <summary>
        /// 目前的捕魚場景 (不在捕魚場景時為 null)
        /// </summary>
        public static FishController Instance { get; private set; }

        /// <summary>
        /// 伺服器推送的漁場更新 (fish.update): 不在捕魚場景時略過
        /// </summary>
        /// <param name="data"></param>
        public static void UpdateInfo(Json data)
        {
            if (Instance == null)
            {
                DebugEx.Log("不在捕魚場景, 略過 fish.update");
                return;
            }

            Instance.OnUpdateInfo(data);
        }

        private void Awake()
        {
            Instance = this;
        }

        private void OnDestroy()
        {
            if (Instance == this)
            {
                Instance = null;
            }
        }

        /// <summary>
        /// 漁場更新 (魚、砲台的更新隨捕魚遊戲一起加入)
        /// </summary>
        /// <param name="data"></param>
        private void OnUpdateInfo(Json data)
        {
            DebugEx.Log("fish.update: ", data);
        }
    }
}
