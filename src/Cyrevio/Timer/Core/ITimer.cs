/*
 * Declares the timer contracts: a public ITimer that registers per-second, interval and completion
 * callbacks, each also in a repeating circle form, plus internal interfaces for an executor and
 * for updatable timers. Every registration method returns ITimer so calls can be chained, and
 * Start takes an optional delay that defaults to zero.
 */
using System;

namespace Cyrevio.Timer.Core
{
    internal enum CounterType
    {
        Interval,
        CircleInterval,
        CircleComplete,
        Complete
    }

    internal interface ITimerExecutor
    {
        void AddTimer(ITimerUpdate timer, float startDelay);
        void SetServerTime(double sec);
        double Diff(double serverTime);
        double Add(double sec);
    }

    /// <summary>
    /// ITimerCircle extends ITimer, so updatable timers offer Circle and all ITimer calls, plus
    /// start and per-tick update.
    /// </summary>
    internal interface ITimerUpdate:ITimerCircle
    {
        void StartTimer();     
        void UpdateTimer(float ticks);

    }

}

public interface ITimer
{
    float totalSeconds { get; set; }
    bool pause { get; set; }

    bool isStarted { get; }
    bool isStopped { get; }

    ITimer On1Second(Action<float> callback);
    ITimer OnInterval(float sec, Action<float> callback);
    ITimer OnCompleted(Action<float> callback);

    ITimer OnCircle1Second(Action<float> callback);
    ITimer OnCircleInterval(float sec, Action<float> callback);
    ITimer OnCircleCompleted(Action<float> callback);


    ITimer Start(float delaySec = 0.0f);

    void Remove();
    void RemoveEvent(Action<float> callback);
}

public interface ITimerCircle:ITimer
{
    ITimer Circle(float sec);
}
