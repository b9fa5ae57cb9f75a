using System.Collections;
using Common.Data;
using Common.Net;
using Engine.GameDatas;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 兌換物品的一格 (GiftItemListObj 一列裡的一個)
/// </summary>
public class GiftItemListSubObj : MonoBehaviour
{
	#region Field

	[Comment("名稱", CommentType.Info)]
	public Text UIName;

	[Comment("價格", CommentType.Info)]
	public Text UIPrice;
	#endregion

	#region Property

	private SingleGiftData _data;
	#endregion

	#region Method
	/// <summary>
	/// 更新資料
	/// </summary>
	/// <param name="data">單筆資料</param>
	public void SetData(SingleGiftData data)
	{
		_data = data;
		UIName.text = data.Name;
		UIPrice.text = data.Price.ExFormatNumberWithComma();
		gameObject.SetActive(true);
	}

	/// <summary>
	/// 沒有資料時關閉
	/// </summary>
	public void Close()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// 兌換: 成功後更新物品, 記錄下次開啟時重新取得
	/// </summary>
	IEnumerator Exchange()
	{
		var request = new GiftStore_GetRequest(_data.ID);
		yield return request.SendAsync();

		var result = request.Result;
		if (result.IsValid)
		{
			GiftData gifts = GameDatasManager.Get<GiftData>();
			gifts.AddData(result.Data);
			gifts.IsUpdateRecordData = true;
			SetData(_data);
		}
		else
		{
			CSMessage.NetError(request.Method, result.Status);
		}
	}
	#endregion

	#region 按鈕
	public void OnClick_Exchange()
	{
		CoroutineV2.Single(Exchange()).Start();
	}
	#endregion
}
