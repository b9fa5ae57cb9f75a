/*
 * One announcement row in the lobby list. SetData shows the title and a "start~end" time, and
 * shows the details button only for a type whose value is not zero. OnClick_Details handles a
 * DirectPayment row by starting an in-app purchase through the Purchase coroutine. It handles any
 * other type by calling the row data's own OnRun.
 */
using Cyrevio.UI;
using Common.Data;
using Common.Net;
using Engine.GameDatas;
using Engine.IAP;
using HeavyDutyInspector;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LobbyAnnouncementListObj : MonoBehaviour
{
	[Comment("titleTx", CommentType.Info)]
	public Text TitleTx;
	[Comment("TimeTx", CommentType.Info)]
	public Text TimeTx;
	[Comment("詳情按鈕", CommentType.Info)]
	public SimpleButton Details_Btn;
	private SingleAnnouncementListData _announcementDatas;

	private void Awake()
	{
	}

	private void OnDestroy()
	{
	}

	public void SetData(SingleAnnouncementListData data)
	{
		_announcementDatas = data;
		TitleTx.text = data.Title;
		TimeTx.text = data.StarTime + "~" + data.EndTime;
		// A zero type has no details action, so the button is hidden. A pooled row object that is
		// reused also gets its button state reset here.
		if (_announcementDatas.Type != 0)
		{
			Details_Btn.gameObject.SetActive(true);
		}
		else
		{
			Details_Btn.gameObject.SetActive(false);
		}
	}

	public void OnClick_Details()
	{
		SingleAnnouncementListData announcementDatas = _announcementDatas;
		switch (announcementDatas.Type)
		{
		case SingleAnnouncementData.AnnouncementType.DirectPayment:
			// For this type, Value holds the product bundle id as a string.
			CoroutineV2.Single(Purchase((string)announcementDatas.Value)).Start();
			break;
		default:
			announcementDatas.OnRun();
			break;
		}
	}

	/// <summary>
	/// Expects datas[0] and datas[1] to be boxed ints, which are passed to LobbyController.OnSlot
	/// in that order.
	/// </summary>
	private void CallSlotIn(object[] datas)
	{
		LobbyController.OnSlot((int)datas[0], (int)datas[1]);
	}

	private IEnumerator Purchase(string bundleId)
	{
		IAPData data = GameDatasManager.Get<IAPData>();
		// Product data is refreshed and waited for before the lookup when IAPData flags it as
		// needing an update.
		if (data.IsUpdateData)
		{
			yield return CoroutineV2.Single(IAPData.GetProductData()).Start();
		}
		ProductData productData = data.GetProductData(bundleId);
		// If no product matches the id, nothing is bought and no message is shown.
		if (productData != null)
		{
			CoroutineV2.Single(IAPData.Purchase(Ftue_IapRequest.FtuePage.Bulletin, productData)).Start();
		}
	}
}
