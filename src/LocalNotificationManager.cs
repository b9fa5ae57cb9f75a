using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 本地推播管理
/// 遊戲進入背景前(暫停)才排定推播，回到遊戲時全部取消
/// 推播的排程保存在這裡；交給裝置顯示的部份只寫 log (沒有裝置的推播服務)
/// </summary>
public static class LocalNotificationManager
{
    /// <summary>
    /// 一則排定的推播
    /// </summary>
    public class Notification
    {
        public Notification(string title, string content, int seconds)
        {
            Title = title;
            Content = content;
            Seconds = seconds;
            FireTime = DateTime.Now.AddSeconds(seconds);
        }

        /// <summary>
        /// 標題
        /// </summary>
        public string Title { get; private set; }

        /// <summary>
        /// 內容
        /// </summary>
        public string Content { get; private set; }

        /// <summary>
        /// 排定時距離現在的秒數
        /// </summary>
        public int Seconds { get; private set; }

        /// <summary>
        /// 預計推播時間
        /// </summary>
        public DateTime FireTime { get; private set; }
    }

    private static bool _isInit;

    private static readonly List<Notification> _scheduled = new List<Notification>();

    /// <summary>
    /// 遊戲暫停(進入背景)前，要排定推播的時機
    /// </summary>
    public static event Action SetNotificationsBeforeAppPause;

    /// <summary>
    /// 目前已排定的推播
    /// </summary>
    public static IList<Notification> Scheduled
    {
        get { return _scheduled.AsReadOnly(); }
    }

    /// <summary>
    /// 初始化：開遊戲時清掉上次排定的推播，並監聽遊戲暫停/恢復
    /// </summary>
    public static void Init()
    {
        CancelAll();

        if (_isInit)
        {
            return;
        }
        _isInit = true;

        ApplicationEx.OnAppPause += OnAppPause;
        ApplicationEx.OnAppRestore += OnAppRestore;
    }

    /// <summary>
    /// 排定一則推播
    /// </summary>
    /// <param name="title">標題</param>
    /// <param name="content">內容</param>
    /// <param name="seconds">幾秒後推播</param>
    public static void ScheduleLocalNotification(string title, string content, int seconds)
    {
        if (seconds <= 0)
        {
            return;
        }

        var notification = new Notification(title, content, seconds);
        _scheduled.Add(notification);

        Debug.Log(string.Format("[LocalNotification] 排定推播 {0}秒後({1:yyyy-MM-dd HH:mm:ss}) {2}: {3}",
            seconds, notification.FireTime, title, content));
    }

    /// <summary>
    /// 取消全部已排定的推播
    /// </summary>
    public static void CancelAll()
    {
        _scheduled.Clear();
    }

    private static void OnAppPause()
    {
        CancelAll();

        if (SetNotificationsBeforeAppPause != null)
        {
            SetNotificationsBeforeAppPause();
        }
    }

    private static void OnAppRestore()
    {
        CancelAll();
    }
}
