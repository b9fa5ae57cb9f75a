using System;
using System.Collections;

namespace Cyrevio.CoroutineV2Core
{
    /// <summary>
    /// 開始執行時才呼叫 func 取得協程 (延後計算)
    /// </summary>
    public class DefferCalcEnumerator : BaseEnumerator
    {
        private Func<IEnumerator> _func;
        private RoutineStack _routine;
        private object _current;

        public DefferCalcEnumerator(Func<IEnumerator> func)
        {
            _func = func;
            _stopped = func == null;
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
                var func = _func;
                _func = null;
                _routine = new RoutineStack(func());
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
