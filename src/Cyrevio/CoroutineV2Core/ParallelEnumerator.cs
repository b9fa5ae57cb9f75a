using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Cyrevio.CoroutineV2Core
{
    /// <summary>
    /// 同時執行多個協程 (各自在 CoroutineExecutor 上執行), 全部結束才結束
    /// </summary>
    public class ParallelEnumerator : BaseEnumerator
    {
        private class Child
        {
            public RoutineStack Routine;
            public Coroutine Coroutine;
            public bool Done;
        }

        private readonly List<IEnumerator> _routines;
        private readonly List<Child> _children = new List<Child>();
        private bool _started;

        public ParallelEnumerator(params IEnumerator[] routines)
            : this(routines as IList<IEnumerator>)
        {
        }

        public ParallelEnumerator(IList<IEnumerator> routines)
        {
            _routines = routines != null ? new List<IEnumerator>(routines) : new List<IEnumerator>();
        }

        public override void Stop(bool force = true)
        {
            if (!_stopped)
            {
                _stopped = true;
                StopChildren();
                if (force) { CoroutineExecutor.instance.StopCoroutineAdv(this, true); }
            }
        }

        private void StopChildren()
        {
            var executor = CoroutineExecutor.instance;
            for (int i = 0; i < _children.Count; i++)
            {
                var child = _children[i];
                if (child.Done)
                {
                    continue;
                }

                child.Done = true;
                child.Routine.Stop();
                if (child.Coroutine != null)
                {
                    executor.StopCoroutine(child.Coroutine);
                }
            }
        }

        public override bool MoveNext()
        {
            if (_stopped)
            {
                return false;
            }

            if (!_started)
            {
                _started = true;
                var executor = CoroutineExecutor.instance;
                for (int i = 0; i < _routines.Count; i++)
                {
                    if (_routines[i] == null)
                    {
                        continue;
                    }

                    var child = new Child { Routine = new RoutineStack(_routines[i]) };
                    _children.Add(child);
                    child.Coroutine = executor.StartCoroutine(RunChild(child));
                    if (_stopped)
                    {
                        return false;
                    }
                }
            }

            for (int i = 0; i < _children.Count; i++)
            {
                if (!_children[i].Done)
                {
                    return true;
                }
            }

            _stopped = true;
            CoroutineExecutor.instance.StopCoroutineAdv(this, false);
            return false;
        }

        private IEnumerator RunChild(Child child)
        {
            while (!child.Done && !_stopped)
            {
                if (_paused)
                {
                    yield return null;
                    continue;
                }

                bool next;
                try
                {
                    next = child.Routine.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogError("[CoroutineV2] Parallel: " + e);
                    child.Routine.Stop();
                    next = false;
                }

                if (!next)
                {
                    break;
                }

                yield return child.Routine.Current;
            }

            child.Done = true;
        }
    }
}
