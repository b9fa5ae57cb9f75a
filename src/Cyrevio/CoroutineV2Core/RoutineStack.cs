using System.Collections;
using System.Collections.Generic;

namespace Cyrevio.CoroutineV2Core
{
    /// <summary>
    /// 逐步執行一個 IEnumerator: 巢狀的 IEnumerator 就地展開執行 (與 Unity 相同),
    /// 其他 yield 的值 (null, WaitForSeconds, Coroutine, AsyncOperation ...) 由 Current 交給 Unity 等待.
    /// </summary>
    internal sealed class RoutineStack
    {
        private readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();

        public RoutineStack(IEnumerator root)
        {
            if (root != null)
            {
                _stack.Push(root);
            }
        }

        public object Current { get; private set; }

        public bool MoveNext()
        {
            while (_stack.Count > 0)
            {
                IEnumerator top = _stack.Peek();
                bool next = top.MoveNext();
                if (_stack.Count == 0)
                {
                    break; // 這一步中被停止 (Stop 已清空)
                }
                if (!next)
                {
                    _stack.Pop();
                    continue;
                }

                object current = top.Current;
                var nested = current as IEnumerator;
                if (nested != null)
                {
                    _stack.Push(nested);
                    continue;
                }

                Current = current;
                return true;
            }

            Current = null;
            return false;
        }

        /// <summary>
        /// 停止並清空, 執行中的 BaseEnumerator 一併停止
        /// </summary>
        public void Stop()
        {
            while (_stack.Count > 0)
            {
                var routine = _stack.Pop() as BaseEnumerator;
                if (routine != null)
                {
                    routine.Stop(false);
                }
            }
            Current = null;
        }
    }
}
