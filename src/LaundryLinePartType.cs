/// <summary>
/// Laundry line parts: Part1 and Part2, numbered 0 and 1.
/// </summary>
public enum LaundryLinePartType
{
	Part1,
	Part2
}
