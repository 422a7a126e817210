/*
 * Slot for a water bottle whose child starts unavailable and empty. It can move the bubble
 * collider plane under a new parent while keeping the plane's starting world rotation.
 */
using UnityEngine;

public class FeedRabbitsWaterBottleSlot : FeedRabbitsSlot {

    public ParticleSystem bubbles;
    public Transform bubbleColliderPlane;
    private Quaternion bubbleColliderPlaneOriginalRotation;

    public void AttachBubbleColliderPlane(Transform parent)
    {
        bubbleColliderPlane.parent = parent;
        bubbleColliderPlane.localPosition = Vector3.zero;
        // The plane is centred on the parent, and its world rotation is restored after
        // reparenting.
        bubbleColliderPlane.rotation = bubbleColliderPlaneOriginalRotation;
    }

    private void Awake()
    {
        gameObject.GetComponentInChildren<FeedRabbitsStuff>().IsAvailable = false;
        FeedRasbbitsWaterBottle waterBottle = gameObject.GetComponentInChildren<FeedRasbbitsWaterBottle>();
        if (null != waterBottle)
        {
            waterBottle.DrinkTimesLeft = 0;
        }
        // Captured in Awake, before any reparenting.
        bubbleColliderPlaneOriginalRotation = bubbleColliderPlane.rotation;
    }
}
