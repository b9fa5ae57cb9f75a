/// <summary>
/// 桌檯遊戲的種類 (籌碼價格、座位位置依此而定)
/// </summary>
public enum ChipGameType
{
    Roulette,
    Card,
    Galaxy,
    Sicbo,
}
