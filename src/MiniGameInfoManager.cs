/*
 * Process-wide singleton that times one minigame at a time and hands the result to a new
 * GameStaticSender. OnGameStart records the name and start time, and OnGameFinished or
 * OnGameCancelled computes the elapsed milliseconds and sends the report. SetMiniGameTrackerInfo
 * supplies the endpoint and the gid and pid values; until it runs, the field initializers apply.
 * The request URL itself carries only the device identifier, gid and pid. Name, play time and the
 * cancel flag travel in the JSON that the sender adds.
 */
using UnityEngine;
using LitJson;

public class MiniGameInfoManager {

	private string																minigameName;

	/// <summary>
	/// Start time in milliseconds, taken from Time.time when OnGameStart ran.
	/// </summary>
	private float																minigameStartTime;

	private float																minigameEndTime;

	/// <summary>
	/// Elapsed milliseconds between start and end, with any fraction truncated by the int cast.
	/// </summary>
	private int																	playTime;

	private int															     	gid;

	private string																pid;

	/// <summary>
	/// Refreshed from SystemInfo.deviceUniqueIdentifier every time a URL is built.
	/// </summary>
	private string 																uuid;

	/// <summary>
	/// Default endpoint, replaced by SetMiniGameTrackerInfo.
	/// </summary>
	private string																urlBase = 
					"http://203.0.113.12:8080/game-client/trackminigame";
	/// <summary>
	/// Created on the first GetInstance call and never reset.
	/// </summary>
	private static MiniGameInfoManager											managerInstance = null;

	public void OnGameStart(string minigameName)
	{
		this.minigameName = minigameName;
		// Time.time is in seconds, so scaling by 1000 gives milliseconds; for example, 12.5 s
		// becomes 12500.
		minigameStartTime = Time.time * 1000;

	}

	public void SetMiniGameTrackerInfo (string newUrlBase, int newGid, string newPid)
	{
		urlBase = newUrlBase;
		gid = newGid;
		pid = newPid;
	}

	public void OnGameFinished()
	{
		minigameEndTime = Time.time * 1000;
		
		// Example: a start of 12500 and an end of 47250 give a playTime of 34750. If OnGameStart
		// never ran, the start is 0 and the result is the whole time since startup.
		playTime = (int)(minigameEndTime - minigameStartTime);
		
		SendInfoToServer(false);
	}
	
	public void OnGameCancelled()
	{
		minigameEndTime = Time.time * 1000;
		
		playTime = (int)(minigameEndTime - minigameStartTime);
		
		SendInfoToServer(true);
	}
	
	private void SendInfoToServer(bool cancelled)
	{
		SendParams (cancelled);
	}
	
	private string GetRequestUrlToServer(bool cancelled)
	{
		string urlToServer = string.Empty;
		
		if (urlBase.Length > 0)
		{
			uuid = SystemInfo.deviceUniqueIdentifier;
			
			string minigamename = "?minigamename=" + minigameName;
			
			string playTimeInfo = "&playtime=" + playTime;
			
			string uuidInfo = "&uuid=" + uuid;
			
			string cancelledInfo = "&cancelled=" + cancelled;
			
			urlToServer = urlBase + minigamename + playTimeInfo + cancelledInfo + uuidInfo;
			
			urlToServer = System.Uri.EscapeUriString(urlToServer);
		}
		
		return urlToServer;
	}

	private void SendParams (bool cancelled) {
				string urlToServer = string.Empty;
				
				uuid = SystemInfo.deviceUniqueIdentifier;
				
				string uuidInfo = "?uuid=" + uuid;
				
				string gidInfo = "&gid=" + gid;
				
				string pidInfo = "&pid=" + pid;
				
				// Example: urlBase U, uuid D, gid 3 and pid P produce "U?uuid=D&gid=3&pid=P".
				urlToServer = urlBase + uuidInfo + gidInfo + pidInfo;

				urlToServer = System.Uri.EscapeUriString (urlToServer);

				// Each report gets a fresh GameObject, so overlapping reports each have their own
				// request and each destroys itself independently.
				GameObject senderObject = new GameObject ();

				GameStaticSender gameSender = senderObject.AddComponent<GameStaticSender> ();
				// cancelled.ToString() yields "True" or "False", so the isCancel argument is never
				// empty.
				gameSender.Sender(minigameName.ToString(), playTime.ToString (), cancelled.ToString (), urlToServer);

	}
	
	public static MiniGameInfoManager GetInstance()
	{
		if (managerInstance == null)
		{
			managerInstance = new MiniGameInfoManager();
		}

		return managerInstance;
	}
}
