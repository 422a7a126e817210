/*
 * Detects a drag gesture on the animal's cloth. When CanTakeOff is true, a touch records its
 * position with z flattened to 0. A move of at least takeOffDistance from that point logs a
 * message and clears CanTakeOff, so it fires once until re-armed. Example: pressing at (100, 100)
 * and moving to (130, 140) covers 50, which triggers with a distance of 50.
 */
using UnityEngine;

[RequireComponent(typeof(UnityInputDetectorBehaviour))]
public class LaundryTakeOffAnimalCloth : MonoBehaviour
{
    public float takeOffDistance;

    private bool canTakeOff;
    public bool CanTakeOff
    {
        get { return canTakeOff; }
        set { canTakeOff = value; }
    }
    private Vector3 touchPos;
    private bool pressed;

    private void Start()
    {
        canTakeOff = false;
    }

    private void OnTouch(UnityInputDetectorTouch touch)
    {
        if (!canTakeOff)
        {
            return;
        }

        pressed = true;

        touchPos = LaundryCommon.GetTouchPosition();
        touchPos.z = 0f;
    }

    private void OnTouchMove(UnityInputDetectorTouch touch)
    {
        if (pressed && canTakeOff)
        {
            Vector3 touchRightNow = LaundryCommon.GetTouchPosition();
            touchRightNow.z = 0f;
            if(Vector3.Distance(touchPos, touchRightNow) >= takeOffDistance)
            {
                Debug.Log("Take off Animal's cloth!");
                canTakeOff = false;
            }
        }
    }
}
