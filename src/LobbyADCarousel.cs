/// <summary>
/// 大廳最上方的公告列
/// </summary>
using UnityEngine;
using HeavyDutyInspector;
using UnityEngine.UI;
using System.Collections.Generic;
using Common.Data;
using Common.Settings;

public class LobbyADCarousel : MonoBehaviour
{
    #region Unity Propperty
    /// <summary>
    /// 機台選單
    /// </summary>
    [Comment("機台選單", CommentType.Info)]
    public ScrollRectV2 Scroll;

    #endregion

    #region Variable

    /// <summary>
    /// 公告文字
    /// </summary>
    List<AnnouncementLobbyData> _datas;

    #endregion

    #region Public Function

    /// <summary>
    /// 設定資料
    /// </summary>
    public void SetData(List<AnnouncementLobbyData> datas)
    {
        _datas = datas;
        // SetBox reads _datas by index, so the list is stored before the item count changes; a
        // null list throws here.
        Scroll.itemCount = _datas.Count;
        StartCarousel();
    }

    /// <summary>
    /// 清除時的行為
    /// </summary>
    public void Clear()
    {
        StopCarousel();
    }

    /// <summary>
    /// 設定Item資料, 綁定於scrollrect上
    /// </summary>
    public void SetBox(int index, GameObject go)
    {
        // The index must be within the list stored by SetData, and each item object must carry a
        // SourceCarouselItem component.
        go.GetComponent<SourceCarouselItem>().SetData(_datas[index]);
    }
    #endregion

    #region Private Function
    /// <summary>
    /// Each tick moves the scroll one item forward and then arms the timer again, so the carousel
    /// keeps cycling until StopCarousel removes the timer.
    /// </summary>
    void Carousel()
    {
        Scroll.ScrollToNextItem();
        StartCarousel();
    }

    /// <summary>
    /// 啟動時跑公告
    /// </summary>
    public void StartCarousel()
    {
        // Removing the timer owned by this component first stops repeated SetData or StartCarousel
        // calls from stacking several timers.
        TimerEx.RemoveTimer(this);

        // The delay comes from fixed setting 1023; when it elapses Carousel runs once and arms the
        // next tick itself.
        TimerEx.Count(this, CSSettingsV3.Fixed[1023].Value)
            .OnCompleted(x =>
            {
                Carousel();
            })
            .Start();
    }

    /// <summary>
    /// 清除時停止
    /// </summary>
    void StopCarousel()
    {
        TimerEx.RemoveTimer(this);
    }
    #endregion
}
