/*
 * Listens to the child OBBDownloader from Awake and loads the intro scene when it reports
 * OnOBBComplete.
 */
using UnityEngine;

public class OBBDownloaderScene : MonoBehaviour 
{
	// Use this for initialization
	void Awake () 
	{
		OBBDownloader obbDownloader = GetComponentInChildren<OBBDownloader>();
		obbDownloader.AddEventListener(gameObject);
	}
	
	public void OnOBBComplete()
	{
		Application.LoadLevel(HouseLevelName.intro);
	}
}
