/// <summary>
/// Names of the store builds, as values of PlatformChecker.Platform, so they compare with
/// PlatformChecker.GetPlatform().
/// </summary>
public class DeploymentPlatform
{
	public const PlatformChecker.Platform ToysRUs = PlatformChecker.Platform.ToysRUs;
}
