/// <summary>
/// Slot028 圖示編號
/// </summary>
public enum Symbol28_0 {
    Wild = 1,
    BetGame_purple = 2,
}
