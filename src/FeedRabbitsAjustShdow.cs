/*
 * Keeps this object at the offset from shadowTarget and at the rotation it had in Awake,
 * reapplying both in every LateUpdate.
 */
using UnityEngine;

public class FeedRabbitsAjustShdow : MonoBehaviour {

    public Transform shadowTarget;

    private Quaternion rotation;
    private Vector3 offset;

    void Awake()
    {
        rotation = transform.rotation;
        offset = transform.position - shadowTarget.position;
    }
	void LateUpdate () {
        transform.rotation = rotation;
        transform.position = shadowTarget.position + offset;
	
	}
}
