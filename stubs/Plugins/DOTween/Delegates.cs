// Stand-in for DOTween (DG.Tweening): callback, custom-ease and getter/setter delegates.
namespace DG.Tweening
{
    public delegate void TweenCallback();

    public delegate void TweenCallback<in T>(T value);

    /// <summary>A custom ease: returns the eased factor (0 at the start, 1 at the end) for <paramref name="time"/> in [0, duration].</summary>
    public delegate float EaseFunction(float time, float duration, float overshootOrAmplitude, float period);
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);
}
