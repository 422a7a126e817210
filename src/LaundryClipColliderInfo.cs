public enum LaundryClipColliderInfo
{
	Single,
	Double
}
