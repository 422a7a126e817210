/*
 * Holds the number CategorizeReferencesManager sorts these objects by.
 */
using UnityEngine;

public class CategorizeReferencesScript : MonoBehaviour {
	public int id;
}
