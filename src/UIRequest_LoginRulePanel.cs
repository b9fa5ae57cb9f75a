using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 會員條款：建立新帳號前要同意 (IsAgree)
/// </summary>
public class UIRequest_LoginRulePanel : UIRequestV2
{
    public UIRequest_LoginRulePanel()
    {
        IsAgree = false;
    }

    public override string Path { get { return "prefabs/UI/Login/LoginRulePanel"; } }

    /// <summary>
    /// 是否同意條款
    /// </summary>
    public bool IsAgree { get; set; }
}

/// <summary>
/// 會員條款面板
/// </summary>
public class LoginRulePanel : UIPanelV2
{
    [HeavyDutyInspector.Comment("同意")]
    public Button Enter;
    [HeavyDutyInspector.Comment("不同意")]
    public Button Cancel;

    protected override void ImplementAwake()
    {
        Enter.onClick.AddListener(OnClick_Enter);
        Cancel.onClick.AddListener(OnClick_Cancel);
    }

    /// <summary>
    /// 同意
    /// </summary>
    public void OnClick_Enter()
    {
        ((UIRequest_LoginRulePanel)_request).IsAgree = true;
        Close();
    }

    /// <summary>
    /// 不同意
    /// </summary>
    public void OnClick_Cancel()
    {
        Close();
    }
}
