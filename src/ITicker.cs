using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// class MyClass : ITicker
/// {
///     public int TickerWidth 
///     {
///         get
///         {
///             float w = theGM.ticker.GetComponent<RectTransform>().sizeDelta.x;
///             return (int)w;
///         }
///     }
///     
///     internal void InitTicker()
///     {
///         TickerStruct t = new TickerStruct();
///         t.TickerWidthCap = TickerWidth;
///         t.TickerBg = theGM.tickerBg;
///         t.TickerObj = theGM.ticker;
///         t.TickerSpeed = 50;
///         t.WinCenter = theGM.itemWinCenter;
///         t.WinText = theGM.Ticker_items;
///         t.CallbackFinish = ShowWinText;
///         t.CallbackUpdate = OnTickUpdate;
///         t.WinCountFont = 15;
/// 
///         theGM.ticker._ticker.Initial(t);
///     }
///  }
/// </summary>
public interface ITicker
{
    /* 寬度 */
    int TickerWidth { get; }

    /// <summary> 初始化 </summary>
    void Initial(BasicTickerStruct tickerStruct);

    /// <summary> 调整速度 </summary>
    void AdjustSpeed(float speed);

    /// <summary> 暫停/繼續 </summary>
    void SwitchMoving(bool bMove);

    /// <summary> 走馬燈物件 </summary>
    Transform Ticker { get; }

    /// <summary>
    /// The list has a setter, so the whole list can be replaced after Initial. Implementers should
    /// not keep a reference to the earlier instance.
    /// </summary>
    List<IBasicTickerItem> ItemList { get; set; }

    /// <summary>终止通知</summary>
    event Action<int> TerminalNotification;

    /// <summary>播放結尾的動畫</summary>
    IEnumerator PlayEnding();

    /// <summary>播放增长中的动画</summary>
    IEnumerator PlayBonusIncreasing();

    /// <summary>
    /// Read-only here, so callers can read this flag but only the implementation changes it.
    /// </summary>
    bool IsInFirst { get; }
}
