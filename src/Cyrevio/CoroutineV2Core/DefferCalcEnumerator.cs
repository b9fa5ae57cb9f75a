using System;
using System.Collections;

namespace Cyrevio.CoroutineV2Core
{
    /// <summary>
    /// 開始執行時才呼叫 func 取得協程 (延後計算)
    /// </summary>
    public class DefferCalcEnumerator : SingleEnumerator
    {
        public DefferCalcEnumerator(Func<IEnumerator> func)
            : base(func)
        {
        }
    }
}
