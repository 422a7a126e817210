// Stand-in for the GooglePlayDownloader plugin's static API (Android expansion files, a device
// service): the paths are static values the host sets (null when absent) and FetchOBB only counts
// that a download was asked for.
public static class GooglePlayDownloader
{
	public static string LVLKey;
	public static string obb_package;
	public static int obb_version;

	/// <summary>Host-side: the expansion folder, null when there is no external storage.</summary>
	public static string ExpansionFilePath;
	/// <summary>Host-side: the main OBB file, null while it is not present.</summary>
	public static string MainOBBPath;
	/// <summary>Host-side: Initialize was called / how many times FetchOBB was called.</summary>
	public static bool Initialized;
	public static int FetchCount;

	public static void Initialize() { Initialized = true; }

	public static string GetExpansionFilePath() { return ExpansionFilePath; }

	public static string GetMainOBBPath(string expansionFilePath)
	{
		return expansionFilePath == null ? null : MainOBBPath;
	}

	public static void FetchOBB() { FetchCount++; }
}
