// Stand-in for DOTween's UI module (DG.Tweening): DOFade / DOColor on UI graphics (Image, Text ...), CanvasGroup and Outline.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class DOTweenModuleUI
    {
        public static Tweener DOFade(this Graphic target, float endValue, float duration) =>
            Tweener.Create(target, () => target.color.a, a => { var c = target.color; c.a = a; target.color = c; },
                endValue, duration, ShortcutExtensions.LerpF(false), ShortcutExtensions.AddF);

        public static Tweener DOColor(this Graphic target, Color endValue, float duration) =>
            Tweener.Create(target, () => target.color, c => target.color = c, endValue, duration, LerpColor, (a, b) => a + b);

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration) =>
            Tweener.Create(target, () => target.alpha, a => target.alpha = a,
                endValue, duration, ShortcutExtensions.LerpF(false), ShortcutExtensions.AddF);

        public static Tweener DOFade(this Outline target, float endValue, float duration) =>
            Tweener.Create(target, () => target.effectColor.a, a => { var c = target.effectColor; c.a = a; target.effectColor = c; },
                endValue, duration, ShortcutExtensions.LerpF(false), ShortcutExtensions.AddF);

        static Color LerpColor(Color a, Color b, float f) =>
            new Color(a.r + (b.r - a.r) * f, a.g + (b.g - a.g) * f, a.b + (b.b - a.b) * f, a.a + (b.a - a.a) * f);
    }
}
