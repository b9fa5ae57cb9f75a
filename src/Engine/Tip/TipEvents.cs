namespace Engine.Tip
{
    /// <summary>
    /// Tip事件暗號
    /// </summary>
    public enum TipDataType
    {
        /// <summary>
        /// Tip更新 (隱藏)
        /// </summary>
        UDPATE,
    }

    /// <summary>
    /// Tip事件
    /// </summary>
    public class TipEvents : BaseEvent<TipDataType>
    {
    }
}
