using System.Collections.Generic;
using System;
using Cyrevio.Timer.Core;
using UnityEngine;

[Serializable]
public class TimerEx
{
    /// <summary>
    /// Timers stay listed under their hook key until RemoveTimer is called with that same key.
    /// </summary>
    static Dictionary<object, List<ITimer>> _hooks = new Dictionary<object, List<ITimer>>();

    /// <summary>                
    /// 建立 UP 計時器
    /// </summary>
    /// <param name="totalSec">0 無限數</param>    
    public static ITimerCircle Count(float totalSec = 0)
    {
        // A null hook means the timer is never added to _hooks.
        return Count(null, totalSec);
    }

    /// <summary>                
    /// 建立 UP 計時器
    /// </summary>    
    /// <param name="hook">交付生命週期, hook 釋放時，一併移除 timer</param>
    public static ITimerCircle Count(object hook)
    {
        return Count(hook, 0);
    }

    /// <summary>                
    /// 建立 UP 計時器
    /// </summary>    
    /// <param name="hook">交付生命週期, hook 釋放時，一併移除 timer</param>
    /// <param name="totalSec">0 無限數</param>
    public static ITimerCircle Count(object hook, float totalSec)
    {
        CountTimer circle = new CountTimer(totalSec, hook);
        if (hook != null)
        {
            AddHook(hook, circle);
        }
        return circle;
    }

    /// <summary>                
    /// 建立 Down 計時器
    /// </summary>
    /// <param name="totalSec">0 無限數</param>    
    public static ITimerCircle Countdown(float totalSec = 0)
    {
        return Countdown(null, totalSec);
    }

    /// <summary>                
    /// 建立 Down 計時器
    /// </summary>    
    /// <param name="hook">交付生命週期, hook 釋放時，一併移除 timer</param>
    public static ITimerCircle Countdown(object hook)
    {
        return Countdown(hook, 0);
    }

    /// <summary>                
    /// 建立 Down 計時器
    /// </summary>    
    /// <param name="hook">交付生命週期, hook 釋放時，一併移除 timer</param>
    /// <param name="totalSec">0 無限數</param>
    public static ITimerCircle Countdown(object hook, float totalSec)
    {
        CountdownTimer circle = new CountdownTimer(totalSec, hook);
        if (hook != null)
        {
            AddHook(hook, circle);
        }
        return circle;
    }

    /// <summary>                
    /// 當下啟動一次 step 循環
    /// </summary>    
    /// <param name="target">被追踨來源，來源釋放，並帶走 timer</param>
    /// <param name="stepTime">每次循環遞增時間</param>    
    /// <param name="callback">執行的方法內容，已經遞增的時間</param>    
    /// <returns></returns>
    public static ITimer OnTimer(object target, float stepTime, Action<float> callback)
    {
        // Count(0) passes a null hook, so the timer is listed only through the AddHook call below.
        // A null target throws there, because Dictionary keys cannot be null.
        ITimer timer = TimerEx.Count(0).OnInterval(stepTime, callback);
        AddHook(target, timer);
        timer.Start(stepTime);
        return timer;
    }

    /// <summary>
    /// 移除該 Target 下的計數器
    /// </summary>
    /// <param name="target"></param>
    public static void RemoveTimer(object target)
    {
        // An unknown target does nothing. A null target throws ArgumentNullException.
        if (_hooks.TryGetValue(target, out List<ITimer> timers))
        {
            for (int i = 0, m = timers.Count; i < m; i++)
            {
                timers[i].Remove();
            }

            // The list is cleared before its key is dropped, so code still holding it sees no
            // timers.
            timers.Clear();
            _hooks.Remove(target);
        }
    }

    /// <summary>
    /// 設定伺服器時間
    /// </summary>
    /// <param name="sec"></param>
    public static void SetServerTime(double sec)
    {
        TimerExecutor.Instance.SetServerTime(sec);
    }

    /// <summary>
    /// 追加 sec 毫秒
    /// </summary>
    /// <param name="sec"></param>
    public static double Add(double sec)
    {
        return TimerExecutor.Instance.Add(sec);
    }

    /// <summary>
    /// 伺服器時間差
    /// </summary>
    /// <param name="serverTime"></param>
    /// <returns></returns>
    public static double Diff(double serverTime)
    {
        return TimerExecutor.Instance.Diff(serverTime);
    }

    /// <summary>
    /// 伺服器時間差，取上整數
    /// </summary>
    /// <param name="serverTime"></param>
    /// <returns></returns>
    public static int CeilDiff(double serverTime)
    {
        // The difference is narrowed to float, then rounded up. For example, 2.1 gives 3 and -2.1
        // gives -2.
        return Mathf.CeilToInt((float)TimerExecutor.Instance.Diff(serverTime));
    }


    /// <summary>
    /// 添加監聽清單
    /// </summary>
    /// <param name="target"></param>
    /// <param name="timer"></param>
    static void AddHook(object target, ITimer timer)
    {
        if (!_hooks.TryGetValue(target, out List<ITimer> timers))
        {
            timers = new List<ITimer>();
            _hooks.Add(target, timers);
        }

        // Adding the same timer to the same hook again is ignored.
        if (!timers.Contains(timer))
        {
            timers.Add(timer);
        }
    }

}
