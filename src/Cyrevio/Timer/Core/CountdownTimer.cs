/*
 * Counts down toward zero. Its call order and counter walk match the upward counting timer, but
 * interval-style counters receive time remaining instead of time elapsed. StartTimer announces the
 * full total and the full circle length. Each update advances the shared total and circle clocks
 * and fires each due counter. Flagged counters are dropped after the walk, and reaching the total
 * duration removes the whole timer.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

namespace Cyrevio.Timer.Core {
    [System.Serializable]
    public class CountdownTimer : Timer {
        public CountdownTimer(float totalSec, object hook) : base(totalSec, hook) {
        }

        /// <summary>
        /// Announces the full remaining time before any tick: the total for Interval counters and
        /// the circle length for CircleInterval counters.
        /// </summary>
        public override void StartTimer() {
            totalPass = 0;
            circlePass = 0;
            circleCount = 0;
            for (int i = 0, max = counters.Count; i < max; i++) {
                if (counters == null) break;
                Counter counter = counters[i];
                switch (counter.Type) {
                    case CounterType.Interval:
                        counter.callback(totalSeconds); break;
                    case CounterType.CircleInterval:
                        counter.callback(circleSec); break;
                }
            }
        }
        public override void UpdateTimer(float ticks) {
            if (pause || counters == null) return;

            totalPass += ticks;
            circlePass += ticks;

            List<Counter> removeList = new List<Counter>();
            for (int i = 0, max = counters.Count; i < max; i++) {
                // A callback may call Remove and null the list, so the walk stops here.
                if (counters == null) break;
                Counter counter = counters[i];
                if (counter.isRemoved) {
                    removeList.Add(counter); continue;
                }

                counter.pass += ticks;
                if (counter.pass >= counter.interval) {
                    float remainTime = 0;
                    switch (counter.Type) {
                        case CounterType.Interval:
                            // Remaining time never goes below zero: with a 10 second total and
                            // 10.02 seconds passed, 0 is sent.
                            remainTime = Mathf.Max((totalSeconds - totalPass), 0);
                            counter.callback(Mathf.Round(remainTime * counter.digits) / counter.digits);
                            break;
                        case CounterType.CircleInterval:
                            remainTime = (circlePass >= circleSec) ? (circlePass % (circleSec + 1)) : (circlePass);
                            // Once the total has run out, the remaining circle time is forced to
                            // 0.
                            remainTime = (totalPass >= totalSeconds) ? circleSec : (remainTime);
                            // Converts elapsed circle time to remaining circle time: with a 5
                            // second circle and 2.3 seconds passed, 2.7 is sent.
                            remainTime = circleSec - remainTime;
                            counter.callback(Mathf.Round(remainTime * counter.digits) / counter.digits);
                            break;
                        case CounterType.CircleComplete:
                            // Counts whole circles finished, capped so the running count never
                            // exceeds the number of circles that fit in the total.
                            float completeCount = Mathf.Min((int) (circlePass / circleSec), (maxCircleCount - circleCount));
                            circleCount += completeCount;
                            counter.callback((float)completeCount);
                            break;
                        case CounterType.Complete:
                            // Completion still reports elapsed time, not remaining time, rounded
                            // to the counter's precision.
                            counter.callback(Mathf.Round(totalPass * counter.digits) / counter.digits);
                            break;
                    }

                    // Keeps the overshoot so the next firing stays aligned with the interval grid.
                    if (counter.pass >= counter.interval)
                        counter.pass = counter.pass % counter.interval;
                }
            }
            if (circlePass >= circleSec)
                circlePass = circlePass % circleSec;

            // Stopping the timer discards every counter, so the flagged list is only applied while
            // the timer continues.
            if (totalPass >= totalSeconds) Remove();
            else if (removeList.Count > 0) {
                for (int i = 0; i < removeList.Count; i++)
                    counters.Remove(removeList[i]);
            }
        }
    }
}
