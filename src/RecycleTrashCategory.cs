/// <summary>
/// Four trash categories, valued 0 to 3 in declared order.
/// </summary>
public enum RecycleTrashCategory
{
	Glass,
	Paper,
	Plastic,
	Food
}
