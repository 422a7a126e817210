/// <summary>
/// Four game states valued 0 to 3, End last.
/// </summary>
public enum WashingMachineGameState
{
	Dragging,
	CameraMoving,
	CloseWashingMachine,
	End
}
