/// <summary>
/// Scene name constants compared against and passed to scene loading, including
/// Application.LoadLevel for the intro.
/// </summary>
public class HouseLevelName
{
  public const string intro = "intro";
  public const string loader = "loader";
  public const string main = "main";
  public const string obbDownloader = "obbdownloader";
  public const string piggybank = "piggybank";
  public const string rewardSystem = "rewardsystem";
  public const string parents = "parents";
}
