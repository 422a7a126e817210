/*
 * Returns the mouse position in the editor, and otherwise the first touch, which must exist.
 */
using UnityEngine;

public class WashingMachineCommon
{
	public static Vector3 GetTouchPosition()
	{
		if (Application.isEditor)
		{
			return Input.mousePosition;
		}
		return Input.touches[0].position;
	}
}
