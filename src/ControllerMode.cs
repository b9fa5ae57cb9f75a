/// <summary>
/// 機台控制模式 (自動旋轉的別名)
/// </summary>
public static class ControllerMode
{
    /// <summary>
    /// 沒有自動旋轉 (手動)
    /// </summary>
    public const AutoMode OFF = AutoMode.None;
}
