/// <summary>
/// 免費遊戲的滾輪: 與主遊戲相同 (倍數Wild、JP), 用免費遊戲的滾輪表
/// </summary>
public class FreeSpinRoller_33 : Roller_33
{
}
