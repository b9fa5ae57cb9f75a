using System.Collections;
using UnityEngine;

/// <summary>
/// 場景(Stage)控制器的基底 (LoginController、LobbyController、SlotController ...)
/// 由 Engine.Stage.StageManager 切換與喚醒
/// </summary>
public class BaseStage : MonoBehaviour
{
    /// <summary>
    /// 進入此Stage時執行 (參數為 StageRequest.Param)
    /// </summary>
    public virtual IEnumerator AwakeStage(object[] param)
    {
        yield break;
    }

    /// <summary>
    /// 離開此Stage前執行
    /// </summary>
    public virtual IEnumerator HideStage()
    {
        yield break;
    }
}
