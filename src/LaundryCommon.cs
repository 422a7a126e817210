/*
 * Gives the pointer's screen position: the mouse in the editor, otherwise the first touch, so on
 * devices a touch must be active.
 */
using UnityEngine;

public class LaundryCommon
{
    static public Vector3 GetTouchPosition()
    {
        if (Application.isEditor)
        {
            return Input.mousePosition;
        }
        return Input.touches[0].position;
    }
}
