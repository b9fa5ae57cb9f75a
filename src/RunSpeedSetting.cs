using System;

/// <summary>
/// 輪軸一個階段的轉速設定
/// </summary>
[Serializable]
public class RunSpeedSetting
{
    /// <summary>
    /// 這個速度跑幾格
    /// </summary>
    public int Times = 1;

    /// <summary>
    /// 一次移動幾格的比例 (正: 往下, 負: 往上)
    /// </summary>
    public float Proportion = 1f;

    /// <summary>
    /// 移動一次分成幾個 frame (越大越慢, 0 為立即)
    /// </summary>
    public float Speed = 1f;

    public RunSpeedSetting()
    {
    }

    public RunSpeedSetting(int times, float proportion, float speed)
    {
        Times = times;
        Proportion = proportion;
        Speed = speed;
    }
}
