using System;
using System.Collections;

namespace Cyrevio.CoroutineV2Core
{
    /// <summary>
    /// 把一般的 IEnumerator 包成 IEnumeratorV2
    /// </summary>
    public class SingleEnumerator : BaseEnumerator
    {
        private Func<IEnumerator> _create;
        private RoutineStack _routine;
        private object _current;

        public SingleEnumerator(IEnumerator routine)
        {
            _routine = new RoutineStack(routine);
        }

        /// <summary>
        /// 開始執行時才呼叫 create 取得協程
        /// </summary>
        protected SingleEnumerator(Func<IEnumerator> create)
        {
            _create = create;
            _stopped = create == null;
        }

        public override object Current { get { return _current; } }

        public override void Stop(bool force = true)
        {
            if (!_stopped)
            {
                _stopped = true;
                _current = null;
                if (_routine != null)
                {
                    _routine.Stop();
                }
                if (force) { CoroutineExecutor.instance.StopCoroutineAdv(this, true); }
            }
        }

        public override bool MoveNext()
        {
            if (_stopped)
            {
                return false;
            }

            if (_paused)
            {
                _current = null;
                return true;
            }

            if (_routine == null)
            {
                var create = _create;
                _create = null;
                _routine = new RoutineStack(create());
                if (_stopped)
                {
                    return false;
                }
            }

            if (_routine.MoveNext())
            {
                _current = _routine.Current;
                return true;
            }

            _current = null;
            _stopped = true;
            CoroutineExecutor.instance.StopCoroutineAdv(this, false);
            return false;
        }
    }
}
