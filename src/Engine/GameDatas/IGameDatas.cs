namespace Engine.GameDatas
{
    /// <summary>
    /// 資料接口 (GameDatasManager 管理的資料都實作此介面)
    /// </summary>
    public interface IGameDatas
    {
        /// <summary>
        /// 清空資料
        /// </summary>
        void Clear();
    }
}
