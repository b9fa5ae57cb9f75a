/*
 * Carries the explanation type and confirm callback in slots 0 and 1 for RegisterExplainPanel, and
 * names its prefab.
 */
using System;

public class UIRequest_RegisterExplainPanel : UIRequest
{
    public UIRequest_RegisterExplainPanel(RegisterExplainPanel.Type type, Action onEnter)
    {
        this.ShowData = new object[] { type, onEnter };
    }

    public override string Path { get { return "prefabs/UI/Register/RegisterExplainPanel"; } }
}
