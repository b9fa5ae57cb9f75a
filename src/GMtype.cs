/// <summary>
/// GM 面板的用途
/// </summary>
public enum GMtype
{
    /// <summary>
    /// 機台 (送 slot.gm)
    /// </summary>
    slot
}
