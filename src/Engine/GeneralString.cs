namespace Engine
{
    /// <summary>
    /// 通用字串 (DefaultString 的編號)
    /// </summary>
    public enum GeneralString
    {
        /// <summary>確定</summary>
        YES = 1,
        /// <summary>取消</summary>
        NO = 2,
        /// <summary>系統訊息</summary>
        MESSAGE = 3,
    }
}
