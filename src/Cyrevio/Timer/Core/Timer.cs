/*
 * Holds the shared state for upward and downward timers: the total duration, an optional shorter
 * circle length, elapsed clocks for both, and the list of registered counters. Registration
 * methods add counters and return the timer for chaining. Start hands the timer to the executor,
 * which drives StartTimer and UpdateTimer. Changing the total or circle length rebases the elapsed
 * clocks through FixCounters, so the remaining time stays the same. Remove stops the timer and
 * nulls the counter list, and the update methods and RemoveEvent treat that null list as stopped.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

namespace Cyrevio.Timer.Core {
    [System.Serializable]
    public abstract class Timer : ITimerUpdate, ITimerCircle, ITimer {
        public bool pause { get; set; }
        public bool isStarted { get; private set; }
        public bool isStopped { get; private set; }
        protected object hook { get; private set; }

        /// <summary>
        /// Changing the total keeps the remaining time: with a total of 10 and 4 seconds passed,
        /// setting 20 gives totalDiff -10, so totalPass becomes 14 and 6 seconds still remain.
        /// </summary>
        public float totalSeconds {
            get { return _totalSeconds; }
            set {
                float totalDiff = totalSeconds - value;
                float circleDiff = 0;

                _totalSeconds = value;
                // A circle longer than the new total shrinks to match it, and the shrink amount is
                // passed on so circle counters are rebased too.
                if (circleSec <= 0 || circleSec > value) {
                    circleDiff = circleSec - value;
                    circleSec = value;
                }
                // The number of circles that fit in the total, rounded down: a total of 10 with 3
                // second circles gives 3.
                maxCircleCount = (int)(value / circleSec);

                FixCounters(totalDiff, circleDiff);
            }
        }

        private float _totalSeconds;
        protected float circleSec { get; private set; }
        protected float totalPass { get; set; }
        protected float circlePass { get; set; }
        protected int maxCircleCount;
        protected float circleCount { get; set; }
        internal List<Counter> counters { get; private set; }

        public Timer(float sec, object hook) {
            this.hook = hook;
            // A duration of zero or less becomes float.MaxValue, which makes the timer effectively
            // unbounded.
            _totalSeconds = sec <= 0 ? float.MaxValue : sec;
            // With no circle set, one circle spans the whole duration, so exactly one circle fits.
            circleSec = _totalSeconds;
            maxCircleCount = 1;
            counters = new List<Counter>();
        }
        public abstract void StartTimer();
        public abstract void UpdateTimer(float ticks);

        public ITimer Circle(float sec) {
            float diff = circleSec;
            // Out-of-range lengths fall back to the total: a total of 10 with sec 12 or 0 gives a
            // 10 second circle.
            circleSec = sec <= 0 || sec > totalSeconds ? totalSeconds : sec;
            diff -= circleSec;
            // Circle counters are rebased by the length difference through FixCounters.
            maxCircleCount = (int) (totalSeconds / circleSec);

            FixCounters(0, diff);
            return this;
        }
        public ITimer On1Second(System.Action<float> callback) {
            // Starting pass at the current elapsed time aligns the counter with the timer's whole
            // seconds. A counter added at 2.5 seconds fires on the next tick, then keeps 0.5 as
            // its remainder.
            counters.Add(new Counter {
                pass = totalPass,
                interval = 1,
                callback = callback,
                Type = CounterType.Interval
            });
            return this;
        }
        public ITimer OnInterval(float sec, System.Action<float> callback) {
            counters.Add(new Counter {
                pass = totalPass,
                interval = sec,
                callback = callback,
                Type = CounterType.Interval
            });
            return this;
        }
        public ITimer OnCompleted(System.Action<float> callback) {
            counters.Add(new Counter {
                pass = totalPass,
                interval = totalSeconds,
                callback = callback,
                Type = CounterType.Complete
            });
            return this;
        }
        public ITimer OnCircle1Second(System.Action<float> callback) {
            counters.Add(new Counter {
                pass = circlePass,
                interval = 1,
                callback = callback,
                Type = CounterType.CircleInterval
            });
            return this;
        }
        public ITimer OnCircleInterval(float sec, System.Action<float> callback) {
            counters.Add(new Counter {
                pass = circlePass,
                interval = sec,
                callback = callback,
                Type = CounterType.CircleInterval
            });
            return this;
        }
        public ITimer OnCircleCompleted(System.Action<float> callback) {
            counters.Add(new Counter {
                pass = circlePass,
                interval = circleSec,
                callback = callback,
                Type = CounterType.CircleComplete
            });
            return this;
        }
        public ITimer Start(float delaySec = 0.0f) {
            // Starts at most once, and never after Remove. The optional delay counts down in the
            // executor before StartTimer runs.
            if (isStopped == false && isStarted == false) {
                isStarted = true;
                TimerExecutor.Instance.AddTimer(this, delaySec);
            }
            return this;
        }
        /// <summary>
        /// Safe to call more than once. Nulling the list is the signal the update methods check to
        /// stop.
        /// </summary>
        public void Remove() {
            if (isStopped) return;
            isStopped = true;
            counters.Clear();
            counters = null;
        }
        public void RemoveEvent(System.Action<float> callback) {
            if (counters == null || counters.Count == 0) return;
            // Matches by delegate equality. Matching counters are only flagged here, and
            // UpdateTimer deletes them on its next pass, outside any index walk.
            IEnumerable<Counter> en = counters.Where(c => c.callback == callback);
            foreach (var c in en) {
                c.isRemoved = true;
            }
        }

        /// <summary>
        /// Elapsed clocks are shifted even when there are no counters. Only Complete and
        /// CircleComplete counters have intervals tied to the total or circle, so only they are
        /// rebased; Interval counters keep their own period.
        /// </summary>
        private void FixCounters(float totalDiff, float circleDiff) {
            totalPass -= totalDiff;
            circlePass -= circleDiff;
            if (counters == null || counters.Count == 0) return;

            foreach (var c in counters) {
                switch (c.Type) {
                    case CounterType.CircleComplete:
                        c.pass -= circleDiff;
                        c.interval = circleSec;
                        break;
                    case CounterType.Complete:
                        c.pass -= totalDiff;
                        c.interval = totalSeconds;
                        break;
                }
            }
        }
    }
}
