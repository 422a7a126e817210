/*
 * Marks a drop zone; an item is accepted only when storageType equals its itemType.
 */
using UnityEngine;

public class CleanupStorage : MonoBehaviour {
	public CleanupItemType storageType;
}
