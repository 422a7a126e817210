/// <summary>
/// Hay kinds: Clean and Dirty, numbered 0 and 1.
/// </summary>
public enum HayType
{
	Clean,
	Dirty
}
