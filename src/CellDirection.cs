/// <summary>
/// Four directions; MAX follows them and so equals four.
/// </summary>
public enum CellDirection
{
	UP,
	DOWN,
	LEFT,
	RIGHT,
	MAX
}
