/// <summary>
/// Ten colors valued zero to nine; Gray and Grey are distinct members with different values.
/// </summary>
public enum ColorEnum
{
	Black,
	Blue,
	Cyan,
	Gray,
	Green,
	Grey,
	Magenta,
	Red,
	White,
	Yellow
}
