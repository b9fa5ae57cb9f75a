/// <summary>
/// 輪盤停止模式
/// </summary>
public enum WheelStopMode
{
    /// <summary>
    /// 無
    /// </summary>
    None = -1,

    /// <summary>
    /// 直接停下來
    /// </summary>
    Direct,

    /// <summary>
    /// 經過指標但停在虛擬按緊箭頭(比較幽自然)
    /// </summary>
    AlmostPass,

    /// <summary>
    /// 移動到最近的指標停止(比較像老虎機，如果Icon大就會覺得已經到下個在停止
    /// </summary>
    AlmostNoPass
}
