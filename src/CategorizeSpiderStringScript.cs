/*
 * Marker type that the spider finds in order to fade its string on touch.
 */
using UnityEngine;

public class CategorizeSpiderStringScript : MonoBehaviour {
}
