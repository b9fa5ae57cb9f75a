/// <summary>
/// Explicit values that are neither contiguous nor sorted, so casting other integers yields unnamed
/// values.
/// </summary>
public enum VipSet
{
    Set_1 = 1,
    Set_9 = 9,
    Set_10 = 10,
    Set_3 = 3,
    Set_4 = 4,
    Set_11 = 11,
    Set_12 = 12,
    Set_14 = 14,
    Set_15 = 15,
    Set_17 = 17,
    Set_18 = 18
}
