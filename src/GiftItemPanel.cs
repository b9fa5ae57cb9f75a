/*
 * Shows the redeemable gifts as a scrolling list with four gifts to a row. Open first reloads the
 * gift data when GiftData flags it as outdated, and it waits for that load to finish. It then
 * keeps the animation choice, rebuilds the row count from GiftData's list and shows the panel.
 * SetBox fills one row object with its four gifts. Rows past the end are padded with nulls. Only
 * row 0 animates, and only once per animated Open.
 */
using Common.Data;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 兌換物品
/// </summary>
public class GiftItemPanel : GiftSubPanel
{
  /// <summary>
  /// 物品列表
  /// </summary>
  [HeavyDutyInspector.Comment("物品列表")]
  public ScrollRectV2 List;

  /// <summary>
  /// 動畫效果啟動中
  /// </summary>
  private bool _animFlag = false;

  /// <summary>
  /// 所有物品
  /// </summary>
  private System.Collections.Generic.List<SingleGiftData> _allGifts = new System.Collections.Generic.List<SingleGiftData>();

  /// <summary>
  /// 一組幾個
  /// </summary>
  private int _size = 4;

  private void Awake()
  {
  }

  private void OnDestroy()
  {
  }

  public override System.Collections.IEnumerator Open(bool anim, object[] param = null)
  {
    if (Engine.GameDatas.GameDatasManager.Get<GiftData>().IsUpdateGiftData)
    {
      DebugEx.LogWarning("更新紅利兌換資料");
      // Yielding waits for the reload, so UpdateList below reads the fresh list rather than the
      // old one.
      yield return CoroutineV2.Single(GiftData.GetData()).Start();
    }

    // SetBox reads this flag for row 0 and clears it after the first use.
    this._animFlag = anim;
    this.UpdateList();
    this.gameObject.SetActive(true);

    yield break;
  }

  /// <summary>
  /// 設置盒子
  /// </summary>
  public void SetBox(int index, GameObject go)
  {
    // Row index to gift slots: index 2 covers slots 8 to 11.
    int starIndex = this._size * index;
    int stopIndex = (this._size * (index + 1)) - 1;

    System.Collections.Generic.List<SingleGiftData> singleData = new System.Collections.Generic.List<SingleGiftData>();
    for (int i = starIndex; i <= stopIndex; ++i)
    {
      if (i < this._allGifts.Count)
      {
        singleData.Add(this._allGifts[i]);
      }
      else
      {
        // Null pads the row so it always holds _size entries: with 10 gifts, row 2 gets gifts 8
        // and 9 plus two nulls.
        singleData.Add(null);
      }
    }

    // 第一次設置物品才同步執動畫 之後的物品只設置不執行動畫
    if (index == 0 && this._animFlag)
    {
      // The flag is cleared before the animation starts, so any later fill of row 0 sets data
      // without animating.
      this._animFlag = false;
      CoroutineV2.Single(go.GetComponent<GiftItemListObj>().SetDataWithAnim(singleData)).Start();
    }
    else
    {
      go.GetComponent<GiftItemListObj>().SetData(singleData);
    }
  }

  /// <summary>
  /// 重新整理列表
  /// </summary>
  private void UpdateList(object[] param = null)
  {
    // 讀取資料
    this._allGifts = Engine.GameDatas.GameDatasManager.Get<GiftData>().GetList();

    // 更新列表
    this.List.itemCount = (this._allGifts.Count % this._size) != 0 ? (this._allGifts.Count / this._size + 1) : (this._allGifts.Count / this._size);

    // 設置界面啟動
    if (this.List.itemCount > 0)
    {
      // itemCount is the gift count divided by four, rounded up: 9 gifts give 2 + 1 = 3 rows, 8
      // give exactly 2. With any rows the list is shown and scrolled back to the top.
      this.List.gameObject.SetActive(true);
      this.List.ScrollToItem(0f);
    }
    else
    {
      // With no gifts the list is hidden.
      this.List.gameObject.SetActive(false);
    }
  }
}
