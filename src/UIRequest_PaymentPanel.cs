/// <summary>
/// Request whose ShowData carries the sub-panel type then the parameter, and whose Path selects the
/// portrait or landscape PaymentPanel prefab.
/// </summary>
public class UIRequest_PaymentPanel : UIRequest
{
    public UIRequest_PaymentPanel(
        PaymentPanel.SubPanelType type,
        int param)
    {
        ShowData = new object[]
        {
            type,
            param
        };
    }

    public override string Path => MainControl.Instance.IsPortrait ? "prefabs/UI/Payment/PaymentPanel_Portrait" : "prefabs/UI/Payment/PaymentPanel";
}
