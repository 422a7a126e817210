/*
 * Polls every frame until every RecycleTrashScript found at Start reports InBin, then dispatches
 * ClearedStage. trashCleared latches so the message is sent only once. If no trash is found, it
 * fires on the first Update.
 */
using UnityEngine;
using System.Collections.Generic;

public class RecycleTrashManager : DispatchingMonoBehaviour {
	public GameObject trashPrefab;
	
	List<RecycleTrashScript> trashList;

	bool trashCleared;

	void Start () {	
		trashList = new List<RecycleTrashScript>(UnityObjectHelper.FindObjectsByTypeAsList<RecycleTrashScript>());
	}

	void Update () {
		if (!trashCleared) {
			if (CheckTrash()) {
				trashCleared = true;
				DispatchMessage("ClearedStage", null);
			}
		}
	}

	bool CheckTrash () {
		bool gameOver = true;
		for (int i = 0; i < trashList.Count; i++) {
			if (!trashList[i].InBin()) {
				gameOver = false;
			}
		}
		return gameOver;
	}
}
