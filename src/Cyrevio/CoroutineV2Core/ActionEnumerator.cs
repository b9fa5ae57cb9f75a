/*
 * Runs one callback after a delay measured in real time, as a single coroutine step that the
 * executor drives through MoveNext. Until the due time passes, or while paused, MoveNext returns
 * true and does nothing.
 */
using System;
using UnityEngine;

namespace Cyrevio.CoroutineV2Core
{
    public class ActionEnumerator : BaseEnumerator
    {
        private Action _action;
        private float _executeTime;
        public ActionEnumerator(Action action, float time)
        {
            _action = action;
            // The due time is fixed now. For example, created at 10.0 s with time 2 gives 12.0 s.
            _executeTime = Time.realtimeSinceStartup + time;
            // A null action starts out stopped, so MoveNext never invokes it.
            _stopped = action == null;
        }

        public override void Stop(bool force = true)
        {
            if (!_stopped)
            {
                _stopped = true;
                if (force) { CoroutineExecutor.instance.StopCoroutineAdv(this, true); }
            }
        }

        public override bool MoveNext()
        {
            if (!_stopped)
            {
                if (!_paused && _executeTime <= Time.realtimeSinceStartup)
                {
                    _action();
                }
                else
                {
                    return true;
                }
            }
            // Reached after the action runs or when already stopped; the step removes itself from
            // the executor without a forced stop.
            _stopped = true;
            CoroutineExecutor.instance.StopCoroutineAdv(this, false);
            return false;
        }
    }
}
