using System.Collections;
using UnityEngine;

/// <summary>
/// CoroutineV2 的擴充方法: routine.Single()、routine.Start(target)、target.StopCoroutinesBy()
/// </summary>
public static class CoroutineV2Extension
{
    /// <summary>
    /// 包成 IEnumeratorV2
    /// </summary>
    public static IEnumeratorV2 Single(this IEnumerator routine)
    {
        return CoroutineV2.Single(routine);
    }

    /// <summary>
    /// 交給 CoroutineExecutor 執行, target 為群組
    /// </summary>
    public static Coroutine Start(this IEnumerator routine, object target = null)
    {
        return CoroutineV2.StartCoroutine(routine, target);
    }

    /// <summary>
    /// 停止以 target 為群組的所有協程
    /// </summary>
    public static void StopCoroutinesBy(this object target, bool force = false)
    {
        CoroutineV2.StopCoroutinesBy(target, force);
    }
}
