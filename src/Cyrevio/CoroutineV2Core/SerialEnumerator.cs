using System.Collections;
using System.Collections.Generic;

namespace Cyrevio.CoroutineV2Core
{
    /// <summary>
    /// 依序執行多個協程
    /// </summary>
    public class SerialEnumerator : BaseEnumerator
    {
        private readonly List<IEnumerator> _routines;
        private int _index;
        private RoutineStack _running;
        private object _current;

        public SerialEnumerator(params IEnumerator[] routines)
            : this(routines as IList<IEnumerator>)
        {
        }

        public SerialEnumerator(IList<IEnumerator> routines)
        {
            _routines = routines != null ? new List<IEnumerator>(routines) : new List<IEnumerator>();
        }

        public override object Current { get { return _current; } }

        public override void Stop(bool force = true)
        {
            if (!_stopped)
            {
                _stopped = true;
                _current = null;
                if (_running != null)
                {
                    _running.Stop();
                    _running = null;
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

            while (_index < _routines.Count)
            {
                if (_running == null)
                {
                    _running = new RoutineStack(_routines[_index]);
                }

                bool moved = _running.MoveNext();
                if (_stopped)
                {
                    return false;
                }

                if (moved)
                {
                    _current = _running.Current;
                    return true;
                }

                _running = null;
                _index++;
            }

            _current = null;
            _stopped = true;
            CoroutineExecutor.instance.StopCoroutineAdv(this, false);
            return false;
        }
    }
}
