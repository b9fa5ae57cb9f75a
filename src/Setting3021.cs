/// <summary>
/// 輪盤 3021 的設定
/// </summary>
public class Setting3021 : BaseRouletteSetting
{
    public override int ID
    {
        get { return 3021; }
    }
}
