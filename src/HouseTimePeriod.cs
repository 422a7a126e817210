/// <summary>
/// Times of day from Morning to Evening, with None as 0.
/// </summary>
public enum HouseTimePeriod
{
	None = 0,
	Morning,
	Noon,
	Afternoon,
	Evening
}
