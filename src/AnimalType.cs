/// <summary>
/// Animal kinds, with None as 0 for no animal.
/// </summary>
public enum AnimalType
{
	None = 0,
	Elephant,
	ElephantFemale,
	Monkey,
	Pig,
	Raccoon
}
