/*各筒子音效編號+100*/

/// <summary>
/// 通用音效
/// </summary>
public enum SlotCommonSound
{
    /// <summary>
    /// At 900 this sits far above the 1 to 5 used by the other members, so it does not collide with
    /// them.
    /// </summary>
    StartNum = 900,

    /// <summary>
    /// 選於1分時音效
    /// </summary>
    GotScoreOne = 1,

    /// <summary>
    /// 選於2分時音效
    /// </summary>
    GotScoreTwo = 2,

    /// <summary>
    /// 選於3分時音效
    /// </summary>
    GotScoreThree = 3,

    /// <summary>
    /// 選於4分時音效
    /// </summary>
    GotScoreFour = 4,

    /// <summary>
    /// 中大獎過大獎畫面切換到結束畫面時
    /// </summary>
    BigWInSkip = 5
}

/// <summary>
/// slot(式)機台預製音效編號
/// </summary>
public enum SlotDefaultSound
{
    /// <summary>
    /// 背景音
    /// </summary>
    Bg = 1,

    /// <summary>
    /// 按鈕聲
    /// </summary>
    EventClick = 2,

    /// <summary>
    /// 轉場音效
    /// </summary>
    LobbyToMechine = 3,

    /// <summary>
    /// 發碼
    /// </summary>
    Bet = 11,

    ReadyHand = 31,

    /// <summary>
    /// 滾輪啟動完畢
    /// </summary>
    ReadyHandGotNumAndBigGo = 51,

    /// <summary>
    /// 滾輪停止中
    /// </summary>
    ReelStop = 71,

    /// <summary>
    /// 全壓線聲
    /// </summary>
    AllLineWin = 91,

    /// <summary>
    /// 14以上特效時的音樂
    /// </summary>
    BigWinMusic = 96,

    /// <summary>
    /// 基本盤面獲獎音
    /// </summary>
    BigWin = 101,

    /// <summary>
    /// 恭賀壓中JP收及全壓
    /// </summary>
    Jp = 111,

    /// <summary>
    /// 收分音效撥到1，且停止後
    /// </summary>
    GotScore = 121,

    /// <summary>
    /// The free-spin sounds take 201 to 205 and the bonus sounds 401 to 403, leaving gaps between
    /// the groups.
    /// </summary>
    OnFreeSpin = 201,
    FreeSpinBg = 202,
    FreeSpinEnd = 203,
    FreeSpinGet = 204,
    FreeSpinRetrigger = 205,

    OnBonus = 401,
    BonusBg = 402,
    BonusEnd = 403,

    /// <summary>
    /// Only ExBg1 is explicit. The rest count up from it, so ExBg2 is 902 and ExBg10 is 910.
    /// Inserting a member here shifts every later value.
    /// </summary>
    ExBg1 = 901,
    ExBg2,
    ExBg3,
    ExBg4,
    ExBg5,
    ExBg6,
    ExBg7,
    ExBg8,
    ExBg9,
    ExBg10
}
