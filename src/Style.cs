/// <summary>
/// ComplexHeader 的樣式 (HeavyDutyInspector 標題的外框)
/// </summary>
public static class Style
{
    public const int Line = 0;
}
