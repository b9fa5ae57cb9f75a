/// <summary>
/// Request that carries the panel's show data and names the panel prefab's resource path.
/// </summary>
public class UIRequest_SlotBetSelectPanel:UIRequest
{
    public UIRequest_SlotBetSelectPanel(object[] showDatas)
    {
        ShowData = showDatas;
	}

    public override string Path
    {
        get { return "prefabs/UI/SlotBetSelect/SlotBetSelectPanel"; }
    }
}
