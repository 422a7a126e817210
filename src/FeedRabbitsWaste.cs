/*
 * Waste item that records its world position in Awake and exposes it read-only.
 */
using UnityEngine;

public class FeedRabbitsWaste : FeedRabbitsStuff {

    private Vector3 originalPosition;
    public Vector3 OriginalPosition
    {
        get { return originalPosition; }
    }
    private void Awake()
    {
        originalPosition = transform.position;
    }
}
