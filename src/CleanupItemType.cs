/// <summary>
/// Cleanup item kinds: Shelf, Toybox, Trash and Wardrobe, numbered 0 to 3.
/// </summary>
public enum CleanupItemType
{
	Shelf,
	Toybox,
	Trash,
	Wardrobe
}
