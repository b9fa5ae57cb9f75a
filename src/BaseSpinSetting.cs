using System;

/// <summary>
/// 輪軸轉動設定的父類 (ReelBase.RunAni 收這個類別, 各類型輪軸再轉成自己的設定)
/// </summary>
[Serializable]
public class BaseSpinSetting
{
}
