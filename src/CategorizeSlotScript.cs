/*
 * Marks a drop target; a grocery attaches only where this category equals its own.
 */
using UnityEngine;

public class CategorizeSlotScript : MonoBehaviour {
	public CategorizeGroceryCategory category;
}
