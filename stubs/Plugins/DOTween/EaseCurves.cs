// Stand-in for DOTween (DG.Tweening): the named ease curves (Robert Penner's easing equations).
using System;

namespace DG.Tweening
{
    internal static class EaseCurves
    {
        const float HalfPi = (float)(Math.PI / 2), TwoPi = (float)(Math.PI * 2);

        /// <summary>Eased factor for progress <paramref name="p"/> in [0, 1]; may leave [0, 1] for Back and Elastic.</summary>
        internal static float Evaluate(Ease ease, float p, float overshootOrAmplitude, float period)
        {
            float s = overshootOrAmplitude;
            switch (ease)
            {
                case Ease.Linear: return p;
                case Ease.InSine: return 1 - (float)Math.Cos(p * HalfPi);
                case Ease.OutSine: return (float)Math.Sin(p * HalfPi);
                case Ease.InOutSine: return -0.5f * ((float)Math.Cos(Math.PI * p) - 1);
                case Ease.InQuad: return p * p;
                case Ease.Unset:
                case Ease.OutQuad: return -p * (p - 2);
                case Ease.InOutQuad: return InOut(p, x => x * x);
                case Ease.InCubic: return p * p * p;
                case Ease.OutCubic: return Out(p, x => x * x * x);
                case Ease.InOutCubic: return InOut(p, x => x * x * x);
                case Ease.InQuart: return p * p * p * p;
                case Ease.OutQuart: return Out(p, x => x * x * x * x);
                case Ease.InOutQuart: return InOut(p, x => x * x * x * x);
                case Ease.InQuint: return p * p * p * p * p;
                case Ease.OutQuint: return Out(p, x => x * x * x * x * x);
                case Ease.InOutQuint: return InOut(p, x => x * x * x * x * x);
                case Ease.InExpo: return InExpo(p);
                case Ease.OutExpo: return Out(p, InExpo);
                case Ease.InOutExpo: return InOut(p, InExpo);
                case Ease.InCirc: return InCirc(p);
                case Ease.OutCirc: return Out(p, InCirc);
                case Ease.InOutCirc: return InOut(p, InCirc);
                case Ease.InBack: return InBack(p, s);
                case Ease.OutBack: return Out(p, x => InBack(x, s));
                case Ease.InOutBack: return InOut(p, x => InBack(x, s * 1.525f));
                case Ease.InElastic: return InElastic(p, s, period == 0 ? 0.3f : period);
                case Ease.OutElastic: return Out(p, x => InElastic(x, s, period == 0 ? 0.3f : period));
                case Ease.InOutElastic: return InOut(p, x => InElastic(x, s, period == 0 ? 0.45f : period));
                case Ease.InBounce: return 1 - OutBounce(1 - p);
                case Ease.OutBounce: return OutBounce(p);
                case Ease.InOutBounce: return p < 0.5f ? (1 - OutBounce(1 - 2 * p)) / 2 : (1 + OutBounce(2 * p - 1)) / 2;
                default: return p;
            }
        }

        // An "Out" curve is the "In" curve played backwards; an "InOut" curve is "In" for the first half and "Out" for the second.
        static float Out(float p, Func<float, float> inCurve) => 1 - inCurve(1 - p);

        static float InOut(float p, Func<float, float> inCurve) =>
            p < 0.5f ? inCurve(2 * p) / 2 : 1 - inCurve(2 - 2 * p) / 2;

        static float InExpo(float p) => p <= 0 ? 0 : (float)Math.Pow(2, 10 * (p - 1));

        static float InCirc(float p) => 1 - (float)Math.Sqrt(Math.Max(0, 1 - p * p));

        static float InBack(float p, float s) => p * p * ((s + 1) * p - s);

        static float InElastic(float p, float amplitude, float period)
        {
            if (p <= 0) return 0;
            if (p >= 1) return 1;
            float shift;
            if (amplitude < 1) { amplitude = 1; shift = period / 4; }
            else shift = period / TwoPi * (float)Math.Asin(1 / amplitude);
            p -= 1;
            return -(amplitude * (float)Math.Pow(2, 10 * p) * (float)Math.Sin((p - shift) * TwoPi / period));
        }

        static float OutBounce(float p)
        {
            const float n = 7.5625f, d = 2.75f;
            if (p < 1 / d) return n * p * p;
            if (p < 2 / d) { p -= 1.5f / d; return n * p * p + 0.75f; }
            if (p < 2.5f / d) { p -= 2.25f / d; return n * p * p + 0.9375f; }
            p -= 2.625f / d;
            return n * p * p + 0.984375f;
        }
    }
}
