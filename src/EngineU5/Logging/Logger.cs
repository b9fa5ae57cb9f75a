namespace EngineU5.Logging
{
    /// <summary>
    /// 記錄輸出 (目前的使用者只取別名，不呼叫成員)
    /// </summary>
    public static class Logger
    {
    }
}
