/*
 * Scene component that, in Start, passes its inspector-set endpoint, gid and pid to
 * MiniGameInfoManager, and keeps itself alive across scene loads.
 */
using UnityEngine;

public class MinigameTrackerObject : MonoBehaviour {

	public string baseUrl = "";

	public int gid = 0;

	public string pid = "";

	void Start () {
		DontDestroyOnLoad (this.gameObject);
		MiniGameInfoManager.GetInstance ().SetMiniGameTrackerInfo (baseUrl, gid, pid);
	}
	
	void Update () {
	
	}
}
