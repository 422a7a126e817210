/// <summary>
/// Four kinds of stuff, valued 0 to 3 in declared order.
/// </summary>
public enum StuffType
{
	WaterBottle,
	Food,
	Package,
	Hay
}
