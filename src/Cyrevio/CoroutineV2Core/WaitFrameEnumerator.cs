namespace Cyrevio.CoroutineV2Core
{
    /// <summary>
    /// 等待指定的影格數 (暫停時不計)
    /// </summary>
    public class WaitFrameEnumerator : BaseEnumerator
    {
        private int _frames;

        public WaitFrameEnumerator(int frame)
        {
            _frames = frame;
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

            if (_paused)
            {
                return true;
            }

            if (_frames > 0)
            {
                _frames--;
                return true;
            }

            _stopped = true;
            CoroutineExecutor.instance.StopCoroutineAdv(this, false);
            return false;
        }
    }
}
