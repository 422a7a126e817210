/*
 * Marks an area of the tub under the duck. BathDuckScript reads "left" or "right" from position.
 */
using UnityEngine;

public class DuckColliderScript : MonoBehaviour {
	public string position;
}
