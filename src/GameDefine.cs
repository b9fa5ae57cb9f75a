/// <summary>
/// Static game-wide values: a battle mode flag plus level and team size limits.
/// </summary>
public class GameDefine
{
    public static bool            IsBattlePass = false;      //是否進入PK模式

    public static int MAX_G_LEVEL = 9;
    public static int TEAM_NUMBER = 5;

    //PK模式隊伍人數上限
    public static int BATTLE_TEAM_NUMBER = 6;
}
