/// <summary>
/// 蔬菜
/// </summary>
public enum VegetableType
{
    /// <summary>
    /// Values are implicit, from Bulb = 0 to Squash = 4.
    /// </summary>
    Bulb,
    Grain,
    Fruit,
    Plant,
    Squash
}
