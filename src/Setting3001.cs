/// <summary>
/// 骰寶 3001 的設定
/// </summary>
public class Setting3001 : BaseDiceSetting
{
    public override int ID
    {
        get { return 3001; }
    }
}
