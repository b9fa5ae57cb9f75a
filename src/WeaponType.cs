/// <summary>
/// Normal and T3 share the value 3, so they compare equal after casting.
/// </summary>
public enum WeaponType
{
    Normal = 3,
    T1 = 1,
    T2 = 2,
    T3 = 3,
    T4 = 4,
    T5 = 5,
    T6 = 6,
    T7 = 7,
    T8 = 8,
    T9 = 9,
    T10 = 10,
    T11 = 11,
    T12 = 12
}
