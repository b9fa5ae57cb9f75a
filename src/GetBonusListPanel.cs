/*
 * Promotion tab: shows the user's own code and the full-member objects to full members, and the
 * alternate objects to everyone else, then loads the participation count and the bonus list from
 * the server before activating. Rows are filled through SetListContent from _allListData, whose
 * size is given to the scroll list after each successful load.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using HeavyDutyInspector;
using Common;
using Common.Net;
using Common.Net.Internal;
using Common.Settings;
using Common.Data;
using EngineU5.NetManagerV2;
using Engine.GameDatas;

public class GetBonusListPanel : FriendSubPanel
{
    public Text UICode;
    public Text AttendTxt;
    public GameObject[] Fullmebmer;
    public GameObject[] Expmember;
    public Text PSTxt;
	public ScrollRectV2 ScrollRect;
    [ReorderableList(false,false)]
    public List<GetBonusListData> _allListData;
    public override IEnumerator Open(object[] param = null)
    {
        PSTxt.text = string.Format(CSSettingsV3.String.Get(20857), CSSettingsV3.Fixed[1011].Value);
        if (GameDatasManager.Get<LoginData>().IsFullMember)
        {
            UICode.text = GameDatasManager.Get<PopularizeData>().MyCode;
            foreach (GameObject go in Fullmebmer)
                go.SetActive(true);
            foreach (GameObject go in Expmember)
                go.SetActive(false);
        }
        else
        {
            foreach (GameObject go in Fullmebmer)
                go.SetActive(false);
            foreach (GameObject go in Expmember)
                go.SetActive(true);
        }
        yield return CoroutineV2.Single(GetAttendCount()).Start(null);
		// Runs only after the attendance request has finished, so the two requests never overlap.
		yield return CoroutineV2.Single(GetBonusListData()).Start();
		gameObject.SetActive(true);
	    yield break;
    }

    public override void Close(object[] param = null)
    {
        gameObject.SetActive(false);
    }

	/// <summary>
	/// The list is created on first use, then cleared and rebuilt from each successful reply. On
	/// failure the error is reported and both the earlier rows and the scroll list's item count are
	/// left unchanged.
	/// </summary>
	IEnumerator GetBonusListData(){
		if(_allListData.ExIsNull()){
			_allListData = new List<GetBonusListData>();
		}
		Popularize_GetBonusListRequest request = new Popularize_GetBonusListRequest();
		yield return NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(request);
		CasinoResponse result = request.Result;
		if (result.IsValid)
		{
			_allListData.Clear();
			for(int i=0; i < result.Data.Count; i++){
				GetBonusListData tmp = new GetBonusListData(result.Data[i]);
				_allListData.Add(tmp);
			}
			ScrollRect.itemCount = result.Data.Count;
		}
		else
		{
            CSMessage.NetError(request.Method, result.Status);
		}
	}

    IEnumerator GetAttendCount()
    {
        
        Popularize_PromoParticipationRequest request = new Popularize_PromoParticipationRequest();
        yield return NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(request);
        CasinoResponse result = request.Result;
        if (result.IsValid)
        {
            // For example, a reply value of 2 is displayed as 7. On failure the label keeps its
            // previous text.
            int count = result.Data.IntValue * 3 + 1;
            AttendTxt.text = string.Format(CSSettingsV3.String.Get(20856), count);
        }
        
    }

    /// <summary>
    /// With no data the row is hidden; otherwise index must be below _allListData.Count.
    /// </summary>
    public void SetListContent(int index, GameObject go){
		if (_allListData.Count == 0) {
			go.SetActive(false);
			return;
		}
		else
			go.SetActive(true);
		GetBonusListObj script = go.GetComponent<GetBonusListObj>();
		GetBonusListData data = _allListData[index];
		script.SetData(data);
	}
}
