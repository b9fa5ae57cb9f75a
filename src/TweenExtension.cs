using System.Collections;
using DG.Tweening;

/// <summary>
/// DOTween Tween 的擴充方法 類
/// </summary>
public static class TweenExtension
{
    /// <summary>
    /// 等待 Tween 完成 (Tween 為 null 或已被 Kill 時不等待)
    /// </summary>
    public static IEnumerator ExWaitForCompletion(this Tween tween)
    {
        if (tween == null || !tween.IsActive())
        {
            yield break;
        }

        yield return tween.WaitForCompletion();
    }
}
