/// <summary>
/// Three control point modes, Free, Aligned and Mirrored, valued zero to two.
/// </summary>
public enum BezierControlPointMode
{
	Free,
	Aligned,
	Mirrored
}
