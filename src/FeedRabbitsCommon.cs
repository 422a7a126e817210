/*
 * Returns the mouse position in the editor and the first touch's position elsewhere, so off the
 * editor at least one touch must exist.
 */
using UnityEngine;

public class FeedRabbitsCommon : MonoBehaviour 
{
    public static Vector3 GetTouchPosition()
    {
        return Application.isEditor ? Input.mousePosition : (Vector3)Input.touches[0].position;
    }
}
