/*
 * A machine row in the lobby scroll list, holding the machines drawn in that row; the lobby list
 * passes one machine or a pair of wide ones.
 */
using Common.Data;

public class MachineScrollerItem : BaseScrollerItem
{
    public override ItemType Type
    {
        get { return BaseScrollerItem.ItemType.Machine; }
    }

    public SlotMachineData[] Datas { get; private set; }

    public MachineScrollerItem(params SlotMachineData[] datas)
    {
        Datas = datas;
    }
}
