/// <summary>
/// Three kinds, Plates, Cups and Glasses, valued 0 to 2.
/// </summary>
public enum UtencilsType
{
	Plates,
	Cups,
	Glasses
}
