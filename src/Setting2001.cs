/// <summary>
/// 捕魚 2001 的設定 (BaseSetting.CreateInstance 以 "Setting" + 編號 建立)
/// </summary>
public class Setting2001 : BaseSetting
{
	public override int ID { get { return 2001; } }
}
