using System.Collections;
using Engine.Stage;

/// <summary>
/// 大廳 Stage
/// </summary>
public class LobbyController : BaseStage
{
    /// <summary>
    /// 是否剛從登入進入大廳
    /// </summary>
    public bool IsFromLogin { get; private set; }

    #region 進入遊戲狀態

    /// <summary>
    /// 初始 (param[0]: 是否從登入進入)
    /// </summary>
    public override IEnumerator AwakeStage(object[] param)
    {
        IsFromLogin = (param != null && param.Length > 0) && (bool)param[0];

        DebugEx.Log("進入大廳, 從登入: ", IsFromLogin);

        yield break;
    }

    /// <summary>
    /// 退出
    /// </summary>
    public override IEnumerator HideStage()
    {
        yield break;
    }

    #endregion

    #region 進機台

    /// <summary>
    /// 訊息 點選機台進入遊戲 (param[0]: 機台編號, param[1]: 押注等級)
    /// </summary>
    public void OnResultMessage_ClickMachine(object[] param)
    {
        int slotId = (int)param[0];
        int level = (param.Length > 1) ? (int)param[1] : 0;

        // 進入機台的場景(SlotController 等)隨各遊戲一起加入
        DebugEx.LogWarning("尚未能進入機台: ", slotId, " 押注等級: ", level);
    }

    #endregion

    /// <summary>
    /// 從大廳以外的地方(公告、信件的點數卡...)進入機台: 交給目前的大廳處理
    /// </summary>
    /// <param name="slotId">機台編號</param>
    /// <param name="level">押注等級</param>
    public static void OnSlot(int slotId, int level)
    {
        var lobby = StageManager.GetCurrentStage() as LobbyController;
        if (lobby == null)
        {
            DebugEx.LogWarning("不在大廳, 無法進入機台: ", slotId);
            return;
        }

        lobby.OnResultMessage_ClickMachine(new object[] { slotId, level });
    }

    /// <summary>
    /// 切換到大廳場景
    /// </summary>
    /// <param name="isFromLogin">是否從登入進入</param>
    public static IEnumerator ChangeScene(bool isFromLogin)
    {
        LobbyStageRequest request = new LobbyStageRequest(isFromLogin);

        return StageManager.ChangeScene(request);
    }

    /// <summary>
    /// 登入完成後切換到大廳場景
    /// </summary>
    public static IEnumerator ChangeSceneFromLogin()
    {
        return ChangeScene(true);
    }
}
