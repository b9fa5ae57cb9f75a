using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 可串接、可暫停、可依目標停止的協程 (見 CoroutineV2, Cyrevio.CoroutineV2Core.BaseEnumerator)
/// </summary>
public interface IEnumeratorV2 : IEnumerator
{
    /// <summary>
    /// 是否已結束 (完成或被停止)
    /// </summary>
    bool isDone { get; }

    /// <summary>
    /// 暫停中不前進
    /// </summary>
    bool pause { get; set; }

    /// <summary>
    /// 停止. force 為 true 時立即停止執行它的協程
    /// </summary>
    void Stop(bool force = true);

    /// <summary>
    /// 交給 CoroutineExecutor 執行; target 為群組, CoroutineV2.StopCoroutinesBy(target) 可一併停止
    /// </summary>
    Coroutine Start(object target = null);

    IEnumeratorV2 Then(IEnumerator routine);
    IEnumeratorV2 Then(Func<IEnumerator> routine);
    IEnumeratorV2 ThenAction(Action action, float time = 0);
    IEnumeratorV2 ThenWaitTime(float time);
    IEnumeratorV2 ThenWaitFrame(int frame);
    IEnumeratorV2 ThenParallel(params IEnumerator[] routines);
    IEnumeratorV2 ThenParallel(IList<IEnumerator> routines);
    IEnumeratorV2 ThenParallel(params Func<IEnumerator>[] routines);
    IEnumeratorV2 ThenParallel(IList<Func<IEnumerator>> routines);
    IEnumeratorV2 ThenSerial(params IEnumerator[] routines);
    IEnumeratorV2 ThenSerial(IList<IEnumerator> routines);
    IEnumeratorV2 ThenSerial(params Func<IEnumerator>[] routines);
    IEnumeratorV2 ThenSerial(IList<Func<IEnumerator>> routines);
}
