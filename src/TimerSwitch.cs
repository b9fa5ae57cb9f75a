using Engine.Utility;
using System;

class TimerSwitch
{
    /// <summary> 數字掛點 </summary>
    private object _hook;
    /// <summary> 總秒數 </summary>
    private int _totalSec;

    /// <summary> 在每一秒時回傳還剩下幾秒 </summary>
    public int Sec { private set; get; }
    /// <summary> 開或關 </summary>
    public bool IsOn
    {
        // This reads true whenever no countdown is in progress, because Sec is 0 both before Start
        // and after Clear.
        get { return Sec <= 0; }
        set
        {
            if (value)
            {
                TimerEx.Count(_hook, _totalSec)
                .On1Second(delegate(float x)
                {
                    // Sec takes the remaining time each second, truncated to whole seconds.
                    Sec = (int)x;
                })
                .OnCompleted(delegate(float x)
                {
                    Clear();
                })
                .Start();
            }
            else
            {
                Clear();
            }
        }
    }
    /// <summary> 記得使用 new TimerSwitch(this, 10)，這樣在關閉之後才能清掉 Timer </summary>
    public TimerSwitch(object hook, int totalSec)
    {
        _hook = hook;
        _totalSec = totalSec;
        Sec = 0;
    }
    /// <summary> 關閉 Timer </summary>
    private void Clear()
    {
        Sec = 0;
        // The timer is removed through the same _hook it was started with in TimerEx.Count.
        TimerEx.RemoveTimer(_hook);
    }
}
