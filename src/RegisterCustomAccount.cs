/// <summary>
/// 自訂帳號註冊功能
/// </summary>
public class RegisterCustomAccount : BaseRegister
{
    protected override bool IsRegister
    {
        get { return Engine.GameDatas.GameDatasManager.Get<Common.Data.LoginData>().IsCustomAccountRegister; }
    }

    protected override void OnRunRegister()
    {
        // 開啟自訂帳號註冊
        CustomAccountInputPanel.ShowUI(MainControl.NowCanvas, CustomAccountInputPanel.Type.Register, this.OnCompleteRegister);
    }

    protected override void OnCompleteRegister(object[] param)
    {
        // 已經以自訂帳號註冊
        Engine.GameDatas.GameDatasManager.Get<Common.Data.LoginData>().IsCustomAccountRegister = true;
    }
}
