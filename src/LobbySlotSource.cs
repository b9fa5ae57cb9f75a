/*
 * Fills one lobby scroll cell from a row item. Machine rows drive three LobbySlotMachine views,
 * while ad rows hide them and show the announcement scroller. Slot 0 is the single-size view, and
 * slots 1 and 2 are the two halves of a wide row.
 */
using Common.Data;
using Common.Settings;
using HeavyDutyInspector;
using UnityEngine;

public class LobbySlotSource : MonoBehaviour
{
    /// <summary>
    /// Needs at least three entries, because SetData indexes 0 to 2.
    /// </summary>
    [Comment("機台", CommentType.Info)]
    public LobbySlotMachine[] SlotMachines;

    [Comment("公告", CommentType.Info)]
    public LobbyADScroller ADScroller;

    public void SetData(int listIndex, BaseScrollerItem item)
    {
        switch (item.Type)
        {
            case BaseScrollerItem.ItemType.Machine:
                ADScroller.gameObject.SetActive(false);
                var datas = (MachineScrollerItem)item;

                // A row holds one normal machine or one or two wide machines. Example: a single
                // wide machine shows slot 1 and hides slot 2; a pair sets slot 1 on the first pass
                // and slot 2 on the second, both with the same listIndex.
                for (int i = 0; i < datas.Datas.Length; ++i)
                {
                    SlotMachineData data = datas.Datas[i];
                    if (data.LogoSize == 0)
                    {
                        SlotMachines[0].gameObject.SetActive(true);
                        SlotMachines[1].gameObject.SetActive(false);
                        SlotMachines[2].gameObject.SetActive(false);
                        SlotMachines[0].SetData(listIndex, data);
                    }
                    else
                    {
                        SlotMachines[0].gameObject.SetActive(false);
                        
                        if (i == 0)
                        {
                            SlotMachines[1].gameObject.SetActive(true);
                            SlotMachines[2].gameObject.SetActive(false);
                            SlotMachines[1].SetData(listIndex, data);
                        }
                        else
                        {
                            SlotMachines[1].gameObject.SetActive(true);
                            SlotMachines[2].gameObject.SetActive(true);
                            SlotMachines[2].SetData(listIndex, data);
                        }
                    }
                    
                }

                break;

            case BaseScrollerItem.ItemType.AD:
                // All machine views are hidden so a reused cell drops any previous machine row.
                SlotMachines.ForEach(x => x.gameObject.SetActive(false));
                var adDatas = (ADScrollerItem)item;
                ADScroller.gameObject.SetActive(true);
                ADScroller.SetData(adDatas);
                break;
        }
    }
}
