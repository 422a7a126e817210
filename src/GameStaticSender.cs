/*
 * Sends one minigame report and then destroys its own GameObject. Sender turns its arguments, plus
 * the game id, platform and current day, into a JSON record. It appends that record to the
 * comma-separated backlog kept in PlayerPrefs and starts a GET request whose query carries the
 * whole backlog as a JSON array. Update polls the request each frame; when it finishes, Update
 * logs the result, trims the backlog on success and destroys the object. Until Sender runs, Update
 * does nothing.
 */
using UnityEngine;
using LitJson;
using System;

public class GameStaticSender: MonoBehaviour { 

	/// <summary>
	/// Pending request. It is null before Sender runs and again after Update has handled the
	/// result, and in both states Update returns at once.
	/// </summary>
	WWW																		www;

	/// <summary>
	/// Exact JSON text of the record this instance appended. After a successful send, Update
	/// searches the backlog for it to find where the sent part ends.
	/// </summary>
	string																	sentRecord;

	/// <summary>
	/// One backlog record. LitJson writes these public string fields under their names, so renaming
	/// a field changes the keys the server receives.
	/// </summary>
	public class GameInfo
	{	
		public string															minigameName;
		public string															playTimes;
		public string															cancelled;
		public string															platform;
		public string															timestamp;
		public string															gameId;
	}

	void Awake()
	{
		// Keeps the sender alive across scene loads, so a report started as a minigame scene ends
		// can still complete after the scene changes.
		DontDestroyOnLoad (this.gameObject);
	}

	void Start () {
	}
	
	void Update () {

		if (www == null) {
			return;
		}  
		if (www.isDone)
		{    
			if (www.error == null)
			{
				Debug.Log ("MiniGame Tracker Successfully!");  
				Debug.Log ("MiniGame Tracker!!!" + www.text);
				// On success the records sent up to this one are removed from the queued backlog;
				// records that later senders added stay. On failure it stays stored and is resent
				// with the next report.
				string backlog = PlayerPrefs.GetString ("playerJsonData");
				// Example: with backlog "A,B,C" and sentRecord "B", the index is 2 and
				// Substring(3) gives ",C", which TrimStart reduces to "C". If the record is not
				// found, the backlog is stored back unchanged.
				int sentIndex = backlog.IndexOf (sentRecord);
				PlayerPrefs.SetString ("playerJsonData", sentIndex < 0 ? backlog : backlog.Substring (sentIndex + sentRecord.Length).TrimStart (','));
			}
			else 
			{
				Debug.Log ("MiniGame Tracker Error: " + www.error);
			}  
			// The request is cleared and the object destroyed on both success and failure, so each
			// sender instance handles exactly one request.
			www = null;
			Destroy (this.gameObject);

		} 
	}

	public void Sender (string minigameName, string playTime, string isCancel, string url)
	{
		// If any argument is empty, the whole report is skipped: nothing is stored and no request
		// starts.
		if (minigameName.Length > 0 && playTime.Length > 0 && isCancel.Length > 0) {
			GameInfo gameInfo = new GameInfo ();
			gameInfo.minigameName = minigameName;
			gameInfo.playTimes = playTime;
			gameInfo.cancelled = isCancel;
			gameInfo.gameId = CrossPromotionScript2.gameId.ToString ();
			gameInfo.platform = PlatformChecker.GetPlatform ().ToString ();
			// Only the calendar day is recorded, in local time.
			gameInfo.timestamp = DateTime.Now.ToString ("yyyy-MM-dd");
			string jsonBase = JsonMapper.ToJson (gameInfo);
			sentRecord = jsonBase;
			www = new WWW (url);

			string arrayStart = "[";
			string arrayEnd = "]";
			string totalJsonData = string.Empty;
			// When the key exists, the new record is appended after a comma, or stands alone if
			// the stored string is empty. Either way totalJsonData equals the backlog just
			// written.
			if (PlayerPrefs.HasKey ("playerJsonData")) 
			{
				string prevJsonData = PlayerPrefs.GetString ("playerJsonData");
				string newJsonData = string.Empty;

				if (prevJsonData.Length > 0) {
						newJsonData = prevJsonData + "," + jsonBase;
				} else {
						newJsonData = jsonBase;
				}
				totalJsonData = newJsonData;
				// A PlayerPrefsException while storing is only logged. The request below still
				// carries the combined data even though it was not saved.
				try{
					PlayerPrefs.SetString ("playerJsonData", newJsonData);
				} catch (PlayerPrefsException e) {
					Debug.Log (e);
				}
			} else {
					PlayerPrefs.SetString ("playerJsonData", jsonBase);
				
				totalJsonData = jsonBase;

			}
					
			// Example: stored records A and B become "[A,B]", which is sent as the minigamedata
			// query value.
			string jsonArray = arrayStart + totalJsonData + arrayEnd;
					
			string minigameData = "&minigamedata=" + jsonArray;

			string urlToServer = url + minigameData;
			// EscapeUriString percent-encodes characters of the embedded JSON that are not allowed
			// in a URI. It leaves reserved characters such as '&' and '=' unchanged.
			urlToServer = Uri.EscapeUriString (urlToServer);
			www = new WWW (urlToServer);
			Debug.Log ("%%%%%%%%%%%%JsonData:" + jsonArray);
			Debug.Log ("&&&&&&&&&&&&&&&&& " + urlToServer);
		}

	}

}
