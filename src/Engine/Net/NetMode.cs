namespace Engine.Net
{
    /// <summary>
    /// Engine.Net.NetManager 的連線方式
    /// </summary>
    public enum NetMode
    {
        /// <summary>不連線, 由請求的 GetDebugData 給結果</summary>
        Debug,
        /// <summary>HTTP, NetControlV1</summary>
        Version1,
        /// <summary>NetControlV2</summary>
        Version2,
    }
}
