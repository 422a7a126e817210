/// <summary>
/// Laundry step three phases, declared as Hanging, MovingLine, then End.
/// </summary>
public enum LaundryStep3State
{
	Hanging,
	MovingLine,
	End
}
