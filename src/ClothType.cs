/// <summary>
/// Cloth kinds: White and Colored, plus CleanWhite and CleanColored.
/// </summary>
public enum ClothType
{
	White,
	Colored,
	CleanWhite,
	CleanColored
}
