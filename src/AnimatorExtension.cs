using System.Collections;
using UnityEngine;

/// <summary>
/// Animator 的擴充方法 類
/// </summary>
public static class AnimatorExtension
{
    /// <summary>
    /// 播放 stateName 並等待播完 times 次 (normalizedTime 達到 times).
    /// 狀態被切換、或動畫不再前進時結束等待.
    /// </summary>
    public static IEnumerator ExStateNameAnimationAndWait(this Animator animator, string stateName, float times = 1f)
    {
        if (animator == null || string.IsNullOrEmpty(stateName))
        {
            yield break;
        }

        animator.Play(stateName, 0, 0f);

        // 等一個影格讓狀態生效
        yield return null;

        float lastTime = -1f;
        while (animator != null && animator.isActiveAndEnabled)
        {
            AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(0);
            if (!info.IsName(stateName) || info.length <= 0 || info.normalizedTime >= times)
            {
                break;
            }

            // 動畫停住 (速度為 0 等) 時不再等待
            if (info.normalizedTime <= lastTime)
            {
                break;
            }
            lastTime = info.normalizedTime;

            yield return null;
        }
    }
}
