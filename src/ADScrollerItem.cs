/*
 * Wraps one lobby announcement as an advertisement row in the machine scroll list, reporting type
 * AD.
 */
using Common.Data;

public class ADScrollerItem : BaseScrollerItem
{
    public override ItemType Type
    {
        get { return BaseScrollerItem.ItemType.AD; }
    }

    public AnnouncementLobbyData Data { get; private set; }

    public ADScrollerItem(AnnouncementLobbyData data)
    {
        Data = data;
    }
}
