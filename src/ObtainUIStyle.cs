/// <summary>
/// 獲得道具，類型
/// </summary>
public enum ObtainUIStyle
{
    /// <summary>
    /// 一張卡片，無文字描述
    /// </summary>
    DEFAULT,

    /// <summary>
    /// 兩張卡片並且描述兩者
    /// </summary>
    BOTH
}
