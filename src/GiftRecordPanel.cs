/*
 * Shows the player's gift exchange records, one record per list item. Open reloads the records
 * when GiftData flags them as outdated and waits for the load. UpdateList then reads the record
 * list, sets the item count to its length and shows or hides the list. SetBox fills one list item
 * with the record at the same index.
 */
using Common.Data;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
///  獲取記錄
/// </summary>
public class GiftRecordPanel : GiftSubPanel
{
  #region 界面變數
  /// <summary>
  /// 記錄列表
  /// </summary>
  [HeavyDutyInspector.Comment("記錄列表")]
  public ScrollRectV2 List;
  #endregion

  /// <summary>
  /// 所有記錄
  /// </summary>
  private System.Collections.Generic.List<SingleRecordData> _allRecords = new System.Collections.Generic.List<SingleRecordData>();

  public override System.Collections.IEnumerator Open(bool anim, object[] param = null)
  {
    // 更新紅利兌換紀錄
    if (Engine.GameDatas.GameDatasManager.Get<GiftData>().IsUpdateRecordData)
    {
      DebugEx.LogWarning("更新紅利兌換記錄");
      // Waiting here ensures UpdateList reads the reloaded records.
      yield return CoroutineV2.Single(GiftData.GetRecordData()).Start();
    }

    this.UpdateList();

    this.gameObject.SetActive(true);

    yield break;
  }

  /// <summary>
  /// 設置盒子
  /// </summary>
  public void SetBox(int index, GameObject go)
  {
    // The item index maps straight to _allRecords, so it must stay below the count set in
    // UpdateList.
    go.GetComponent<GiftRecordListObj>().SetData(this._allRecords[index]);
  }

  /// <summary>
  /// 更新訊息
  /// </summary>
  private void UpdateList(object[] param = null)
  {
    // 讀取資料
    this._allRecords = Engine.GameDatas.GameDatasManager.Get<GiftData>().GetRecordList();

    // 更新列表
    this.List.itemCount = this._allRecords.Count;

    // 設置界面啟動
    if (this.List.itemCount > 0)
    {
      // With records, the list is shown and scrolled back to its start.
      this.List.gameObject.SetActive(true);
      this.List.ScrollToItem(0f);
    }
    else
    {
      // With no records the list is hidden.
      this.List.gameObject.SetActive(false);
    }
  }
}
