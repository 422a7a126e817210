/// <summary>
/// Where a food item is: OnTheGround (0) or InHand (1).
/// </summary>
public enum FeedRabbitsFoodState
{
	OnTheGround,
	InHand
}
