/*
 * Carries the cancel callback in slot 0 for RegisterTipsPanel and names its prefab.
 */
using System;

public class UIRequest_RegisterTipsPanel : UIRequest
{
    public UIRequest_RegisterTipsPanel(Action onCancel)
    {
        this.ShowData = new object[] { onCancel };
    }

    public override string Path { get { return "prefabs/UI/Register/RegisterTipsPanel"; } }
}
