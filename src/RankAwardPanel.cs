/*
 * UIRequest_RankAwardPanel supplies the prefab path with empty show data. RankAwardPanel clears
 * its list and data when getting ready to show. On show it copies every row of the rank settings
 * table into awardData and sets the list size. The ScrollRectV2 then calls SetListContent for each
 * row, which turns neighbouring table rows into rank ranges for RankAwardListObj.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Common.Data;
using UnityEngine.UI;
using Common;
using Common.Settings;
public class UIRequest_RankAwardPanel : UIRequest
{
    public UIRequest_RankAwardPanel()
    {
        ShowData = new object[] { };
        IsRecovery = true;
    }
    public override string Path
    {
        get
        {
            return "prefabs/UI/Rank/RankAwardPanel";
        }
    }
}

public class RankAwardPanel : UIPanel
{
    [HeavyDutyInspector.Comment("LSIT選單", HeavyDutyInspector.CommentType.Info)]
    public UnityEngine.UI.ScrollRectV2 Lists;

    List<RankAwardData> awardData = new List<RankAwardData>();

    class RankAwardData
    {
        public int rank;
        public ResourceItemType resourceType;
        public int rewardNum;
        public RankAwardData(int _rank, ResourceItemType type, int _rewardNum)
        {
            rank = _rank;

            Debug.Log(type.ToString());
            resourceType = type;

            rewardNum = _rewardNum;
        }
    }

    protected override IEnumerator ImplementReadyShow(object[] showData)
    {
        Lists.itemCount = 0;
        // LoadAwardData only appends, so clearing here keeps a repeated show from duplicating
        // rows.
        awardData.Clear();
        yield break;
    }

    protected override IEnumerator ImplementShow()
    {

        LoadAwardData();

        yield return null;
    }

    void LoadAwardData()
    {
        // The table is read by keys 1 to Count, so its rows are expected to be keyed from 1 with
        // no gaps. In each row, RewardShow element 0 is the resource type and element 2 is the
        // amount.
        Lists.itemCount = CSSettingsV3.Rank.Count;
        for (int i = 0; i < CSSettingsV3.Rank.Count; i++) {
            Common.Settings.TablesV3.RankTable.Row row = CSSettingsV3.Rank[i + 1];

            awardData.Add(new RankAwardData(
                row.Rank,
                (ResourceItemType)row.RewardShow[0].IntValue,
                row.RewardShow[2]
                ));
        }
    }

    public void OnClick_Close()
    {
        Close();
    }

    public void SetListContent(int index, GameObject go)
    {
        // Rows beyond the loaded data are hidden rather than filled.
        if (index >= awardData.Count)
        {
            go.SetActive(false);
            return;
        }

        go.SetActive(true);
        RankAwardListObj list = go.GetComponent<RankAwardListObj>();
        // The first three rows show single ranks 1, 2 and 3 taken from the row index. Each later
        // row shows a range that starts one past the previous row's rank and ends at its own rank.
        // For example, if awardData[2].rank is 3 and awardData[3].rank is 10, row 3 shows "4-10".
        if (index <= 2 && index >= 0)
        {
            list.SetData(index + 1, awardData[index].resourceType, awardData[index].rewardNum);
        }
        else
        {
            list.SetData(awardData[index - 1].rank + 1, awardData[index].resourceType, awardData[index].rewardNum,awardData[index].rank);
        }
    }
    
}
