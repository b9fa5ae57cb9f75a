/// <summary>
/// 捕魚與機台 24 的除錯輸出: 那些檔案以 using Debug = FishDebug; 取代 UnityEngine.Debug, 關掉它們的 Debug 呼叫
/// </summary>
public static class FishDebug
{
}
