// Stand-in for the DOTweenAlpha component the game adds to light up bet areas: blinks the object's UI graphic
// (or CanvasGroup) to EndAlphaValue and back, loopCount times, then removes itself.
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class DOTweenAlpha : MonoBehaviour
{
    public float EndAlphaValue;
    public int loopCount = 2;
    public float duration = 0.5f;

    void Start()
    {
        Tweener fade = null;
        var graphic = GetComponent<Graphic>();
        var group = GetComponent<CanvasGroup>();
        if (graphic != null) fade = graphic.DOFade(EndAlphaValue, duration);
        else if (group != null) fade = group.DOFade(EndAlphaValue, duration);
        if (fade == null) { Destroy(this); return; }
        fade.SetLoops(loopCount < 0 ? -1 : loopCount * 2, LoopType.Yoyo).OnComplete(() => Destroy(this));
    }
}
