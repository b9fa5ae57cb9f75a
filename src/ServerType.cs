/// <summary>
/// 伺服器分類
/// </summary>
public enum ServerType
{
    Internal = 0,    //內部主機
    Out = 1,         //外部主機(比較實際的)
    Submit = 2,      //上架主機
    Test = 3,        //測試中用來省錢的
    Lai = 4,
    Rain = 5,
    /// <summary>
    /// The lines are out of numeric order here (7 comes before 6). The values are explicit, so
    /// moving lines is safe, but a new member needs an unused number such as 11.
    /// </summary>
    FISH = 7,        //Ocean 測試用
    Danny = 6,
    Doudou = 8,
    Gray = 9,
    Local = 10,      //本機 (伺服器替身 stubs/GameServer)
}
