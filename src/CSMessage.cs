using Engine.Message;
using UnityEngine;

/// <summary>
/// 遊戲的系統訊息
/// </summary>
public static class CSMessage
{
    /// <summary>
    /// 初始化 (系統訊息框層級)
    /// </summary>
    public static void ExInitialize(GameObject layer)
    {
        MessageManager.Initialize(layer);
    }

    /// <summary>
    /// 顯示錯誤訊息
    /// </summary>
    public static void NetError(string message)
    {
        DebugEx.LogWarning("NetError: ", message);
        MessageManager.AddMessage(MessageNormalData.CreateYes(message));
    }

    /// <summary>
    /// 顯示伺服器回應的錯誤
    /// </summary>
    /// <param name="method">RPC方法</param>
    /// <param name="status">回應狀態碼</param>
    public static void NetError(string method, int status)
    {
        NetError(method, status, Common.Net.CasinoResponse.GetErrorMessage(method));
    }

    /// <summary>
    /// 顯示伺服器回應的錯誤
    /// </summary>
    /// <param name="method">RPC方法</param>
    /// <param name="status">回應狀態碼</param>
    /// <param name="message">附加訊息</param>
    public static void NetError(string method, int status, string message)
    {
        DebugEx.LogWarning("NetError: ", method, " Status:", status, " ", message);

        string text = string.Format(DefaultString.Get(4008), status);
        if (!string.IsNullOrEmpty(message))
        {
            text += "\n" + message;
        }

        MessageManager.AddMessage(MessageNormalData.CreateYes(text));
    }
}
