/// <summary>
/// Laundry powder kinds: White and Colored, numbered 0 and 1.
/// </summary>
public enum LaundryPowderType
{
	White,
	Colored
}
