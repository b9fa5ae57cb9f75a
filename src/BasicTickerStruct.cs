/// <summary>
/// 走馬燈初始化資料 (ITicker.Initial)
/// </summary>
public class BasicTickerStruct
{
}
