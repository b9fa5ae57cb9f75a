/*
 * Shows one stamp collection's reward: SetData stores the collection ID, writes that collection's
 * reward total from BonusStampsData as comma-formatted text, and has StampBookMethod fill the book
 * image.
 */
using UnityEngine;
using UnityEngine.UI;
using Common.Settings;
using Engine.GameDatas;
using Common.Data;
using HeavyDutyInspector;

public class BonusStampsRewardObj : MonoBehaviour
{

	[Comment("金額Tx", CommentType.Info)]
	public Text MoneyTx;
	[Comment("分冊圖", CommentType.Info)]
	public RawImage BookImg;

	/*
	 * Local Var
	 */

	// Stamp ID
	private int _cid = 0;

	/*
	 * Awake
	 */
	void Awake()
	{
	}

	void OnDestroy()
	{
	}

	public void SetData(int cid)
	{
		_cid = cid;

		MoneyTx.text = countMoney().ExFormatNumberWithComma();
		StampBookMethod.SetCollectionImg(_cid, BookImg);

	}

	/*
	 * Private
	 */

	private double countMoney()
	{
		// Uses the stored ID, so SetData must assign it first.
		return GameDatasManager.Get<BonusStampsData>().CountRewardMoney(CSSettingsV3.StampBook.Collection[_cid].Reward);
	}
}
