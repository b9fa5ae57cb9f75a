/// <summary>
/// 百家樂 3011 的設定
/// </summary>
public class Setting3011 : BaseCardSetting
{
    public override int ID
    {
        get { return 3011; }
    }
}
