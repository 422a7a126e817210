/*
 * Marks the alarm clock's collider: the hour pointer only starts following a touch when a ray from
 * that touch hits an object carrying this component.
 */
using UnityEngine;

public class SetClockAlarmClockCollider : MonoBehaviour {

	void Start () {
	
	}

	void Update () {
	
	}
}
