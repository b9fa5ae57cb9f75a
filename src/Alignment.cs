/// <summary>
/// ComplexHeader 的文字對齊
/// </summary>
public static class Alignment
{
    public const int Center = 1;
}
