/*
 * Holds one registered callback: how often it fires, how it reads the timer clocks, and its own
 * time since the last firing.
 */
using UnityEngine;

namespace Cyrevio.Timer.Core {
    [System.Serializable]
    internal class Counter {
        /** 초 (주기) */
        public float interval;
        public System.Action<float> callback;

        public CounterType Type;

        public float pass;
        public bool isRemoved;
        private float _digits;
        /// <summary>
        /// Computes a power of ten from the interval's text once and caches it. Callers multiply by
        /// it, round, then divide. An interval of 0.5 gives 10, so 3.4567 becomes 3.5; an interval
        /// of 1 gives 1.
        /// </summary>
        public float digits {
            get {
                if (_digits == 0) {
                    string str = interval.ToString();
                    _digits = Mathf.Pow(10, str.Length - Mathf.Max(str.IndexOf('.'), 0) - 1);
                }
                return _digits;
            }
        }

        public Counter() {
        }
    }
}
