/*
 * Shows a short preview label on a CanvasGroup. It fades in with a DOTween fade and fades out
 * after PreivewTime seconds or when clicked. ShowPreview stops the pending hide and starts a new
 * one, so back-to-back previews stay up until the last one times out.
 */
using DG.Tweening;
using HeavyDutyInspector;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 用來顯示Scroll View中的Content顯示狀態
/// </summary>
public class ScrollTextAreaPreviewController : MonoBehaviour, IPointerClickHandler
{
    [Comment("預覽顯示時間")]
    public float PreivewTime = 1.5f;
    public CanvasGroup CanvasGroup;
    public Text PreviewText;

    private WaitForSeconds _wait;

    private void Awake()
    {
        // Built once here, so changing PreivewTime after Awake has no effect on the delay.
        _wait = new WaitForSeconds(PreivewTime);
    }

    private void OnDestroy()
    {
        // Stops running fades on the group before this object goes away.
        CanvasGroup.DOKill();
        StopAllCoroutines();
        _wait = null;
    }

    public void ShowPreview(string text)
    {
        PreviewText.text = text;
        CanvasGroup.DOFade(1, 0.25f);

        StopAllCoroutines();
        StartCoroutine(DelayHide());
    }

    public void HidePreview()
    {
        StopAllCoroutines();
        CanvasGroup.DOFade(0, 0.25f);
    }

    IEnumerator DelayHide()
    {
        yield return _wait;
        CanvasGroup.DOFade(0, 0.25f);
    }


    public void OnPointerClick(PointerEventData eventData)
    {
        HidePreview();
    }
}
