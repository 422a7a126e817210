using UnityEngine;
using System.Collections.Generic;


public class CleanupItemManager : MonoBehaviour {
	List<CleanupRoomItem> roomItems;

	// Use this for initialization
	void Start () {
		roomItems = new List<CleanupRoomItem>(UnityObjectHelper.FindObjectsByTypeAsList<CleanupRoomItem>());
		SetupExamples();
	}

	void SetupExamples() {
		GetRandomExamples(CleanupItemType.Shelf);
		GetRandomExamples(CleanupItemType.Toybox);
		GetRandomExamples(CleanupItemType.Trash);
		GetRandomExamples(CleanupItemType.Wardrobe);
	}

	/// <summary>
	/// Places two random items of the type as pre-solved examples. This never ends if fewer than
	/// two items of the type exist.
	/// </summary>
	void GetRandomExamples(CleanupItemType type) {
		int count = 2;
		// 100 only works as "none yet" while there are fewer than 101 items.
		int lastIndex = 100; //if there was no match, the int should be unequal to any other int
		while (count != 0) {
			int index = Random.Range(0, roomItems.Count);
			if (index != lastIndex) { //check if last number got fetched again
				if (roomItems[index].itemType.Equals(type)) {
					lastIndex = index; //mem last number, for checking if it gets fetched again
					roomItems[index].PlaceItem(false);
					count--;
				}
			}
		}
	}
}
