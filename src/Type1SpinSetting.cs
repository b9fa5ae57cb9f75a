using System;

/// <summary>
/// Type1 輪軸(RollerType1 / ReelBase)的轉動設定: 啟停順序、各階段轉速、可急停的時間
/// 預設值為一般五軸機台的設定, 機台 prefab 可以在 Inspector 上改
/// </summary>
[Serializable]
public class Type1SpinSetting : BaseSpinSetting
{
    /// <summary>
    /// 啟動順序與延遲 (延遲累加)
    /// </summary>
    public ReelRunSetting[] StartReel =
    {
        new ReelRunSetting { Order = 1, DelayTime = 0f },
        new ReelRunSetting { Order = 2, DelayTime = 0.1f },
        new ReelRunSetting { Order = 3, DelayTime = 0.1f },
        new ReelRunSetting { Order = 4, DelayTime = 0.1f },
        new ReelRunSetting { Order = 5, DelayTime = 0.1f },
    };

    /// <summary>
    /// 停止順序與延遲 (延遲累加)
    /// </summary>
    public ReelRunSetting[] StopReel =
    {
        new ReelRunSetting { Order = 1, DelayTime = 0f },
        new ReelRunSetting { Order = 2, DelayTime = 0.25f },
        new ReelRunSetting { Order = 3, DelayTime = 0.25f },
        new ReelRunSetting { Order = 4, DelayTime = 0.25f },
        new ReelRunSetting { Order = 5, DelayTime = 0.25f },
    };

    /// <summary>
    /// 旋轉中 (最後一段重複)
    /// </summary>
    public RunSpeedSetting[] StartSpeeds =
    {
        new RunSpeedSetting(1, 1f, 6f),
        new RunSpeedSetting(2, 1f, 4f),
        new RunSpeedSetting(1, 1f, 3f),
    };

    /// <summary>
    /// 聽牌旋轉中
    /// </summary>
    public RunSpeedSetting[] ReadyHandSpeeds =
    {
        new RunSpeedSetting(1, 1f, 2f),
    };

    /// <summary>
    /// 出答案
    /// </summary>
    public RunSpeedSetting[] ShowAnsSpeeds =
    {
        new RunSpeedSetting(1, 1f, 3f),
    };

    /// <summary>
    /// 聽牌後出答案
    /// </summary>
    public RunSpeedSetting[] ReadyHandShowAnsSpeeds =
    {
        new RunSpeedSetting(1, 1f, 4f),
    };

    /// <summary>
    /// 停輪回彈
    /// </summary>
    public RunSpeedSetting[] StopSpeeds =
    {
        new RunSpeedSetting(1, 0.15f, 3f),
        new RunSpeedSetting(1, -0.15f, 4f),
    };

    /// <summary>
    /// 急停回彈
    /// </summary>
    public RunSpeedSetting[] ClickStopSpeeds =
    {
        new RunSpeedSetting(1, 0.1f, 2f),
        new RunSpeedSetting(1, -0.1f, 2f),
    };

    /// <summary>
    /// 聽牌停輪回彈
    /// </summary>
    public RunSpeedSetting[] ReadyHandStopSpeeds =
    {
        new RunSpeedSetting(1, 0.2f, 4f),
        new RunSpeedSetting(1, -0.2f, 5f),
    };

    /// <summary>
    /// 沒中獎時結果停留的秒數
    /// </summary>
    public float NoRewardResultWaitTime = 0.3f;

    /// <summary>
    /// 旋轉後幾秒可以按急停
    /// </summary>
    public float CanClickStop = 0.3f;

    /// <summary>
    /// 旋轉至少幾秒才停
    /// </summary>
    public float CanStopRunTime = 0.8f;

    /// <summary>
    /// 快速自動時旋轉幾秒就停
    /// </summary>
    public float TurboStopTime = 0.3f;

    /// <summary>
    /// 聽牌軸多轉幾秒
    /// </summary>
    public float ReadyHandRunTime = 1.5f;
}
