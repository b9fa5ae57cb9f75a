namespace UI
{
    /// <summary>
    /// 遊戲的系統訊息 (同 global::CSMessage)
    /// </summary>
    public static class CSMessage
    {
        public static void NetError(string message)
        {
            global::CSMessage.NetError(message);
        }
    }
}
