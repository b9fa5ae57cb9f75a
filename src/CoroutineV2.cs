using System;
using System.Collections;
using System.Collections.Generic;
using Cyrevio.CoroutineV2Core;
using UnityEngine;

/// <summary>
/// 協程工具: 單一 / 串行 / 並行 / 延遲動作 / 等待, 由 CoroutineExecutor 執行.
/// Start(target) 的 target 為群組, StopCoroutinesBy(target) 停止該群組的所有協程.
/// </summary>
public static class CoroutineV2
{
    // StartCoroutine 包裝過的一般 IEnumerator => 包裝後的協程 (供 StopCoroutine 找回)
    private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<IEnumerator, IEnumeratorV2> _wrapped =
        new System.Runtime.CompilerServices.ConditionalWeakTable<IEnumerator, IEnumeratorV2>();

    #region Create

    /// <summary>
    /// 包成 IEnumeratorV2 (已是 IEnumeratorV2 則原樣回傳)
    /// </summary>
    public static IEnumeratorV2 Single(IEnumerator routine)
    {
        if (routine == null)
        {
            return new EmptyRoutine();
        }

        var v2 = routine as IEnumeratorV2;
        if (v2 != null)
        {
            return v2;
        }

        return new SingleEnumerator(routine);
    }

    /// <summary>
    /// 依序執行
    /// </summary>
    public static IEnumeratorV2 Serial(params IEnumerator[] routines)
    {
        return Serial(routines as IList<IEnumerator>);
    }

    public static IEnumeratorV2 Serial(IList<IEnumerator> routines)
    {
        if (routines == null || routines.Count == 0)
        {
            return new EmptyRoutine();
        }
        return new SerialEnumerator(routines);
    }

    public static IEnumeratorV2 Serial(params Func<IEnumerator>[] routines)
    {
        return Serial(routines as IList<Func<IEnumerator>>);
    }

    public static IEnumeratorV2 Serial(IList<Func<IEnumerator>> routines)
    {
        return Serial(Deffer(routines));
    }

    /// <summary>
    /// 同時執行, 全部結束才結束
    /// </summary>
    public static IEnumeratorV2 Parallel(params IEnumerator[] routines)
    {
        return Parallel(routines as IList<IEnumerator>);
    }

    public static IEnumeratorV2 Parallel(IList<IEnumerator> routines)
    {
        if (routines == null || routines.Count == 0)
        {
            return new EmptyRoutine();
        }
        return new ParallelEnumerator(routines);
    }

    public static IEnumeratorV2 Parallel(params Func<IEnumerator>[] routines)
    {
        return Parallel(routines as IList<Func<IEnumerator>>);
    }

    public static IEnumeratorV2 Parallel(IList<Func<IEnumerator>> routines)
    {
        return Parallel(Deffer(routines));
    }

    /// <summary>
    /// time 秒後 (自建立起算) 執行 action
    /// </summary>
    public static IEnumeratorV2 Action(System.Action action, float time = 0)
    {
        return new ActionEnumerator(action, time);
    }

    /// <summary>
    /// 等待 time 秒 (自開始執行起算)
    /// </summary>
    public static IEnumeratorV2 WaitTime(float time)
    {
        return new WaitTimeEnumerator(time);
    }

    /// <summary>
    /// 等待 frame 個影格
    /// </summary>
    public static IEnumeratorV2 WaitFrame(int frame = 1)
    {
        return new WaitFrameEnumerator(frame);
    }

    private static IList<IEnumerator> Deffer(IList<Func<IEnumerator>> routines)
    {
        if (routines == null)
        {
            return null;
        }

        var list = new List<IEnumerator>(routines.Count);
        for (int i = 0; i < routines.Count; i++)
        {
            list.Add(new DefferCalcEnumerator(routines[i]));
        }
        return list;
    }

    #endregion

    #region Run & Stop

    /// <summary>
    /// 立即執行, target 為群組 (預設不屬於任何群組)
    /// </summary>
    public static Coroutine StartCoroutine(IEnumerator routine, object target = null)
    {
        IEnumeratorV2 v2 = Single(routine);
        if (routine != null && !ReferenceEquals(v2, routine))
        {
            _wrapped.Remove(routine);
            _wrapped.Add(routine, v2);
        }
        return v2.Start(target);
    }

    /// <summary>
    /// 停止以 StartCoroutine / Start 執行中的協程
    /// </summary>
    public static void StopCoroutine(IEnumerator routine)
    {
        if (routine == null)
        {
            return;
        }

        IEnumeratorV2 v2 = routine as IEnumeratorV2;
        if (v2 == null)
        {
            _wrapped.TryGetValue(routine, out v2);
        }
        if (v2 != null)
        {
            v2.Stop(true);
            CoroutineExecutor.instance.StopCoroutineAdv(v2, true);
        }
        CoroutineExecutor.instance.StopCoroutineAdv(routine, true);
    }

    /// <summary>
    /// 停止所有以 Start(target) 執行的協程
    /// </summary>
    public static void StopCoroutinesBy(object target, bool force = false)
    {
        CoroutineExecutor.instance.StopCoroutinesAdv(target, force);
    }

    #endregion
}
