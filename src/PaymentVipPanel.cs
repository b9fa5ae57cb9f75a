/*
 * Panel that lists VIP set rows and marks the player's current VIP level. Open sizes the scroll
 * list to the number of VipSet values and scrolls to the first item. SetBox fills the row object
 * for a given row index. UpdateVipPoint moves the frame onto the icon for the current VIP level.
 * It runs from UpdateUI and whenever the VIP point resource changes, through a callback registered
 * in Awake and removed in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class PaymentVipPanel : PaymentSubPanel
{
    [HeavyDutyInspector.Comment("Vip屬性選單",HeavyDutyInspector.CommentType.Info)]
    public ScrollRectV2 SetList;
    [HeavyDutyInspector.Comment("Vip Icon位置",HeavyDutyInspector.CommentType.Info)]
    public GameObject[] VipIconPoints;
    [HeavyDutyInspector.Comment("框框",HeavyDutyInspector.CommentType.Info)]
    public GameObject FrameObj;

    void Awake()
    {
        Common.Resource.CSResource.Event.AddCallback(ResourceItemType.VipPoint, UpdateVipPoint);
    }

    public override void Open(object[] param = null)
    {
        SetList.itemCount = Enum.GetValues(typeof(VipSet)).Length;
        if (SetList.itemCount>0)
        {
            SetList.ScrollToItem(0);
        }
        gameObject.SetActive(true);
    }

    public override void UpdateUI(object[] param = null)
    {
        UpdateVipPoint();
    }

    void OnDestroy()
    {
        Common.Resource.CSResource.Event.RemoveCallback(ResourceItemType.VipPoint, UpdateVipPoint);
    }
    
    public void UpdateVipPoint(object[] param = null)
    {
        int vipLevel = Engine.GameDatas.GameDatasManager.Get<Common.Data.UserData>().VipLevel;

        // Levels past the last icon clamp to it. With 5 icons, level 7 puts the frame on index 4.
        if (vipLevel < VipIconPoints.Length )
        {
            FrameObj.transform.position = VipIconPoints[vipLevel].transform.position;
        }
        else
        {
            FrameObj.transform.position = VipIconPoints[VipIconPoints.Length - 1].transform.position;
        }
        FrameObj.SetActive(true);
    }
    

    
    public void SetBox(int index, GameObject go)
    {
        go.SetActive(true);

        // Rows map to VipSet through this table rather than in order. Rows 6 and 7 are activated
        // but left unfilled. Row 0 and any index above 7 fall to Set_1 + index.
        switch (index)
        {
            case 1:
                go.GetComponent<PaymentVipSetObj>().SetData(VipSet.Set_3);
                break;
            case 2:
                go.GetComponent<PaymentVipSetObj>().SetData(VipSet.Set_9);
                break;
            case 3:
                go.GetComponent<PaymentVipSetObj>().SetData(VipSet.Set_11);
                break;
            case 5:
                go.GetComponent<PaymentVipSetObj>().SetData(VipSet.Set_10);
                break;
            case 4:
                go.GetComponent<PaymentVipSetObj>().SetData(VipSet.Set_4);
                break;
            case 6:
            case 7:
                //版面保留
                break;
            default:
                go.GetComponent<PaymentVipSetObj>().SetData(VipSet.Set_1 + index);
                break;
        }
    }

}
