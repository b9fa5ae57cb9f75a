/// <summary>
/// Three walk modes, Once, Loop and PingPong, valued zero to two.
/// </summary>
public enum SplineWalkerMode
{
    Once,
    Loop,
    PingPong
}
