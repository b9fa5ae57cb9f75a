/// <summary>
/// Selects Update or FixedUpdate, with explicit values zero and one.
/// </summary>
public enum RecordUpdateType
{
    Update = 0,
    FixedUpdate = 1,
}
