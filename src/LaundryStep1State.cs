/// <summary>
/// Laundry step one phases: AnimalPopOut, Sorting, WashingMachineOpeningDoor.
/// </summary>
public enum LaundryStep1State
{
	AnimalPopOut,
	Sorting,
	WashingMachineOpeningDoor
}
