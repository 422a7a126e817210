/*
 * Scene marker pairing a StuffType with a BoxCollider, with no behaviour of its own.
 */
using UnityEngine;

public class FeedRabbitsSlot : MonoBehaviour {

    public StuffType type;
    public BoxCollider changeCollider;
	
}
