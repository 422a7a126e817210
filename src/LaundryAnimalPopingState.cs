/// <summary>
/// Laundry animal pop states; MovingIn, 0, is the only value.
/// </summary>
public enum LaundryAnimalPopingState
{
	MovingIn
}
