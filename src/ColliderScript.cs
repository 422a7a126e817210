/*
 * Each frame in LateUpdate, moves this object to colliderPos's X and Y.
 */
using UnityEngine;

public class ColliderScript : MonoBehaviour
{
	public Transform colliderPos;
	void LateUpdate()
	{
		transform.position = Vector3Helper.ModifyXY(transform.position, colliderPos.position.x, colliderPos.position.y);
	}
}
