/// <summary>
/// Three run modes, Update, NewTween and OriTween, valued zero to two.
/// </summary>
public enum RunType
{
	Update,
	NewTween,
	OriTween,
}
