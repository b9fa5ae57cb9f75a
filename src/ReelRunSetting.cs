using System;

/// <summary>
/// 輪軸啟動/停止的順序與延遲
/// </summary>
[Serializable]
public class ReelRunSetting
{
    /// <summary>
    /// 輪軸編號 (1 起算)
    /// </summary>
    public int Order;

    /// <summary>
    /// 與前一軸相隔的秒數
    /// </summary>
    public float DelayTime;
}
