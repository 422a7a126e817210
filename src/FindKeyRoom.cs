/*
 * Places the key target at a randomly chosen spot among this room's child spots when the room
 * starts, and keeps the world position of the child named "RoomKeyPoint".
 */
using UnityEngine;
using System.Collections.Generic;

public class FindKeyRoom : MonoBehaviour {

	private Vector3 keyPoint;
	private FindKeyTarget keyTarget;

	// Use this for initialization
	void Start () {
		keyPoint = transform.FindChild("RoomKeyPoint").position;
		keyTarget = GetComponentInChildren<FindKeyTarget>();
		AttachKeyTargetToRandomSpot();
	}
	
	private void AttachKeyTargetToRandomSpot(){
		List<FindKeyRoomSpot> spots=new List<FindKeyRoomSpot>(GetComponentsInChildren<FindKeyRoomSpot>());
		RandomList<FindKeyRoomSpot> randomSpots=new RandomList<FindKeyRoomSpot>(spots);
		randomSpots.GetAny().AttachTarget(keyTarget);
	}
	
	public FindKeyTarget GetKeyTarget () {
		return keyTarget;
	}
}
