/*
 * Shows a row of gift slots. Awake creates one GiftItemListSubObj from SourceSubObj under each
 * ContentSubObjs entry, closed, so slot i sits under ContentSubObjs[i]. SetData and
 * SetDataWithAnim then fill slot i from datas[i] and close slots whose entry is null.
 */
using System.Collections;
using System.Collections.Generic;
using Common.Data;
using HeavyDutyInspector;
using UnityEngine;

public class GiftItemListObj : MonoBehaviour
{
	#region Field

	[Comment("子列表資源", CommentType.Info)]
	public GameObject SourceSubObj;

	[Comment("子列表內容", CommentType.Info)]
	public GameObject[] ContentSubObjs;
	#endregion

	#region Property

	private List<GiftItemListSubObj> _subObjs;
	private bool _animFlag;
	#endregion

	#region UnityMessage

	private void Awake()
	{
		_subObjs = new List<GiftItemListSubObj>();
		ContentSubObjs.ForEach(x =>
			{
				var subObj = x.ExAddChild(SourceSubObj).GetComponent<GiftItemListSubObj>();
				subObj.Close();
				_subObjs.Add(subObj);
			});
	}
	#endregion

	#region Method
	/// <summary>
	/// 更新資料
	/// </summary>
	/// <param name="datas">單筆資料</param>
	public IEnumerator SetDataWithAnim(List<SingleGiftData> datas)
	{
		// Every slot is closed first, so the coroutine reveals filled slots one by one, waiting
		// 0.1 s after each non-null entry; null entries add no delay.
		_subObjs.ForEach(x => x.Close());

		var count = datas.Count;
		for (int i = 0; i < count; i++)
		{
			if (datas[i] != null)
			{
				_subObjs[i].SetData(datas[i]);
				yield return new WaitForSeconds(0.1f);
			}
			else
				_subObjs[i].Close();
		}
	}

	/// <summary>
	/// 更新資料
	/// </summary>
	/// <param name="datas">單筆資料</param>
	public void SetData(List<SingleGiftData> datas)
	{

		// datas must not be longer than ContentSubObjs; slots past datas.Count keep whatever they
		// showed before.
		var count = datas.Count;
		for (int i = 0; i < count; i++)
		{
			if (datas[i] != null)
				_subObjs[i].SetData(datas[i]);
			else
				_subObjs[i].Close();
		}
	}
	#endregion
}
