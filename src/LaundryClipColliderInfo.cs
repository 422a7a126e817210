/// <summary>
/// Laundry clip collider kinds: Single1, Single2 and Double1.
/// </summary>
public enum LaundryClipColliderInfo
{
	Single1,
	Single2,
	Double1
}
