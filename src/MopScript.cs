/*
 * Exposes one public Transform field, mopPoint, and has no behaviour.
 */
using UnityEngine;

public class MopScript : MonoBehaviour
{
	public Transform mopPoint;
}
