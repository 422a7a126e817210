/*
 * Returns the mouse position in the editor and the first touch's position elsewhere.
 */
using UnityEngine;

public class SinkCommon : MonoBehaviour {
	public static Vector3 GetTouchPosition()
	{
		if (Application.isEditor)
		{
			return Input.mousePosition;
		}
		else
		{
			return Input.touches[0].position;
		}
	}
}
