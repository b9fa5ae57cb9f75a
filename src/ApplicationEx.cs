using System;
using UnityEngine;

/// <summary>
/// Application的擴充: App暫停/恢復事件, 開網址
/// </summary>
public static class ApplicationEx
{
    /// <summary>
    /// 常駐物件, 接收 Unity 的 OnApplicationPause
    /// </summary>
    private class ApplicationListener : MonoBehaviour
    {
        private void OnApplicationPause(bool pause)
        {
            if (pause)
            {
                AppPause();
            }
            else
            {
                AppRestore();
            }
        }
    }

    private static ApplicationListener _listener;

    /// <summary>
    /// App進入背景
    /// </summary>
    public static event Action OnAppPause;

    /// <summary>
    /// App回到前景
    /// </summary>
    public static event Action OnAppRestore;

    /// <summary>
    /// App是否在背景
    /// </summary>
    public static bool IsPaused { get; private set; }

    /// <summary>
    /// 初始化 (建立常駐的監聽物件)
    /// </summary>
    public static void Init()
    {
        if (_listener != null)
        {
            return;
        }

        var obj = new GameObject("ApplicationEx");
        UnityEngine.Object.DontDestroyOnLoad(obj);
        _listener = obj.AddComponent<ApplicationListener>();
    }

    /// <summary>
    /// 通知App進入背景
    /// </summary>
    public static void AppPause()
    {
        if (IsPaused)
        {
            return;
        }

        IsPaused = true;
        DebugEx.Log("App暫停");

        if (OnAppPause != null)
        {
            OnAppPause();
        }
    }

    /// <summary>
    /// 通知App回到前景
    /// </summary>
    public static void AppRestore()
    {
        if (!IsPaused)
        {
            return;
        }

        IsPaused = false;
        DebugEx.Log("App恢復");

        if (OnAppRestore != null)
        {
            OnAppRestore();
        }
    }

    /// <summary>
    /// 開網址 (空網址不處理)
    /// </summary>
    public static void OpenURL(string url)
    {
        if (string.IsNullOrEmpty(url))
        {
            DebugEx.LogWarning("OpenURL: 網址是空的");
            return;
        }

        Application.OpenURL(url);
    }
}
