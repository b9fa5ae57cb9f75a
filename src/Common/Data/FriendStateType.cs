namespace Common.Data
{
    /// <summary>
    /// 好友狀態 (friend.update 的 [1])
    /// </summary>
    public enum FriendStateType
    {
        /// <summary>
        /// 一般
        /// </summary>
        Normal = 0,
    }

    /// <summary>
    /// 好友上線狀態 (friend.update 的 [2])
    /// </summary>
    public enum FriendOnlineType
    {
        /// <summary>
        /// 離線
        /// </summary>
        Offline = 0,

        /// <summary>
        /// 上線
        /// </summary>
        Online = 1,
    }
}
