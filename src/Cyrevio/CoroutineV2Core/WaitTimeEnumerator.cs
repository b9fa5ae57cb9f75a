using UnityEngine;

namespace Cyrevio.CoroutineV2Core
{
    /// <summary>
    /// 等待指定秒數 (自開始執行起算, 不受 timeScale 影響, 暫停時不計時)
    /// </summary>
    public class WaitTimeEnumerator : BaseEnumerator
    {
        private float _remaining;
        private float _lastTime = -1;

        public WaitTimeEnumerator(float time)
        {
            _remaining = time;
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
            if (_stopped)
            {
                return false;
            }

            float now = Time.realtimeSinceStartup;
            if (_lastTime >= 0 && !_paused)
            {
                _remaining -= now - _lastTime;
            }
            _lastTime = now;

            if (_paused || _remaining > 0)
            {
                return true;
            }

            _stopped = true;
            CoroutineExecutor.instance.StopCoroutineAdv(this, false);
            return false;
        }
    }
}
