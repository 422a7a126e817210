/// <summary>
/// Tells which store build this is; the build sets the value.
/// </summary>
public class PlatformChecker
{
	public enum Platform
	{
		Android,
		ToysRUs
	}

	public static Platform buildPlatform = Platform.Android;

	public static Platform GetPlatform()
	{
		return buildPlatform;
	}
}
