/*
 * Counts elapsed time upward. The executor calls StartTimer once after any start delay, then calls
 * UpdateTimer with each frame's seconds. Each update advances the total and circle clocks held in
 * the base class. It then fires each counter whose own accumulated time has reached its interval,
 * passing an elapsed value rounded to that interval's precision. Counters flagged by RemoveEvent
 * are dropped after the walk, and reaching the total duration removes the whole timer.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

namespace Cyrevio.Timer.Core {
    [System.Serializable]
    public class CountTimer : Timer {
        public CountTimer(float totalSec, object hook) : base(totalSec, hook) {
        }

        /// <summary>
        /// Resets the shared clocks and sends 0 to each interval-style counter, so listeners have a
        /// starting value before the first tick.
        /// </summary>
        public override void StartTimer() {
            totalPass = 0;
            circlePass = 0;
            circleCount = 0;
            for (int i = 0, max = counters.Count; i < max; i++) {
                if (counters == null) break;
                Counter counter = counters[i];
                if (counter.Type == CounterType.Interval || counter.Type == CounterType.CircleInterval) {
                    counter.callback(0);
                }
            }
        }

        public override void UpdateTimer(float ticks) {
            if (pause || counters == null) return;

            totalPass += ticks;
            circlePass += ticks;

            List<Counter> removeList = new List<Counter>();
            for (int i = 0, max = counters.Count; i < max; i++) {
                // A callback may call Remove, which sets the list to null, so the walk stops here
                // instead of reading it.
                if (counters == null) break;
                Counter counter = counters[i];
                // Flagged counters are collected and deleted after the loop, because removing by
                // index mid-walk would skip entries.
                if (counter.isRemoved) {
                    removeList.Add(counter); continue;
                }

                counter.pass += ticks;
                if (counter.pass >= counter.interval) {
                    float groundTime = 0;
                    switch (counter.Type) {
                        case CounterType.Interval:
                            // Elapsed time is capped at the total, so an overshooting last frame
                            // reports exactly the total: 10.02 with a 10 second total reports 10.
                            groundTime = totalPass >= totalSeconds ? totalSeconds : totalPass;
                            counter.callback(Mathf.Round(groundTime * counter.digits) / counter.digits);
                            break;
                        case CounterType.CircleInterval:
                            groundTime = totalPass >= totalSeconds ? totalSeconds : circlePass;
                            // The time within the current circle, wrapped by the circle length;
                            // once the total is reached, the total itself is wrapped instead.
                            groundTime = groundTime >= circleSec ? groundTime % circleSec : groundTime;
                            counter.callback(Mathf.Round(groundTime * counter.digits) / counter.digits);
                            break;
                        case CounterType.CircleComplete:
                            // Counts the whole circles finished, capped by how many circles the
                            // total still allows: with 3 second circles, a circlePass of 3.1
                            // reports 1.
                            float completeCount = Mathf.Min((int) (circlePass / circleSec), (maxCircleCount - circleCount));
                            circleCount += completeCount;
                            counter.callback((float)completeCount);
                            break;
                        case CounterType.Complete:
                            counter.callback(Mathf.Round(totalPass * counter.digits) / counter.digits);
                            break;
                    }
                    
                    // Keeping the remainder instead of zeroing stops drift: with interval 1, a
                    // pass of 1.03 becomes 0.03.
                    if (counter.pass >= counter.interval)
                        counter.pass = counter.pass % counter.interval;
                }
            }
            // Wrapped only after every counter has read the unwrapped value for this frame.
            if (circlePass >= circleSec)
                circlePass = circlePass % circleSec;

            // Remove clears every counter, so pending removals only matter while the timer keeps
            // running.
            if (totalPass >= totalSeconds) Remove();
            else if (removeList.Count > 0) {
                for (int i = 0; i < removeList.Count; i++)
                    counters.Remove(removeList[i]);
            }
        }
    }
}
