/*
 * Snaps pillows onto a fixed set of points on the bed. Each point maps to the pillow resting
 * there, or null while it is free. A pillow that collides and is not already placed goes to the
 * nearest free point, is disabled and is tweened onto it. After each such collision the place
 * checks whether every point is filled and, if so, dispatches OnAllPillowsAttached. That check
 * also runs when no point was free, so with every point filled, another unplaced pillow hitting
 * the place dispatches it again.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using UnityEngine;

public class MakeBedPillowPlace : DispatchingMonoBehaviour {
		
	public List<Transform> pillowPoints = new List<Transform>();
	private Dictionary<Transform, MakeBedPillow> pillowPointsDict = new Dictionary<Transform, MakeBedPillow>();
		
	void Start () {
		pillowPoints.ForEach(delegate(Transform pillowPoint) {
			// Every point starts free. Dictionary.Add throws on a duplicate key, so the same
			// Transform must not be listed twice.
			pillowPointsDict.Add(pillowPoint, null);
		});
	}
	
	void Update () {
		
	}
	
	void OnCollisionEnter(Collision collisionInfo) {
		MakeBedPillow pillow = collisionInfo.transform.GetComponent<MakeBedPillow>();
		if (pillow != null) {
			AttachPillow(pillow);
		}
	}
	
	void AttachPillow(MakeBedPillow pillow) {
		
		// A pillow already sitting on a point is ignored, so repeated collisions from it never
		// move it to a second point.
		if (!pillowPointsDict.ContainsValue(pillow)) {
			
			Transform pillowPoint = FindClosestFreePillowPoint(pillow);
			
			if (pillowPoint != null) {
				AttachPillowToPoint(pillow, pillowPoint);
			}			
			
			if (AssertAllPointsHavePillows()) {
				DispatchMessage("OnAllPillowsAttached", this);
			}
		}
	}

	bool AssertAllPointsHavePillows () {
		bool assertion = false;
		
		List<MakeBedPillow> attachedPillows = new List<MakeBedPillow>(pillowPointsDict.Values);
		attachedPillows = attachedPillows.FindAll(delegate(MakeBedPillow pillow) {
			return pillow != null;
		});
				
		// Counts the filled points against the list size; with 3 points and 2 pillows placed, 2 !=
		// 3 gives false. With an empty list, 0 == 0 makes the first pillow collision count as all
		// attached.
		if (attachedPillows.Count == pillowPoints.Count) {
			assertion = true;
		}
			
		return assertion;
	}

	void AttachPillowToPoint (MakeBedPillow pillow, Transform pillowPoint) {
		// Removing and re-adding replaces the null that marked the point as free.
		pillowPointsDict.Remove(pillowPoint);
		pillowPointsDict.Add(pillowPoint, pillow);
		
		pillow.DisablePillow();
		pillow.transform.parent = pillowPoint.transform;
		
		AdjustPillowPosition(pillow);		
	}

	/// <summary>
	/// Linear scan over the free points that keeps the nearest one. Because of the strict
	/// comparison, a tie keeps the point found first. It returns null when every point is taken.
	/// </summary>
	Transform FindClosestFreePillowPoint (MakeBedPillow pillow) {
		Transform pillowPoint = null;
		
		foreach (KeyValuePair<Transform, MakeBedPillow> pair in pillowPointsDict) {
			if (pair.Value == null) {
				if (pillowPoint == null) {
					pillowPoint = pair.Key;
				} else {
					
					float currentDistance = Vector3.Distance(pillowPoint.position, pillow.transform.position);
					float newDistance = Vector3.Distance(pair.Key.position, pillow.transform.position);
					
					if (currentDistance > newDistance) {
						pillowPoint = pair.Key;
					}
				}
			}
		}
		
		return pillowPoint;
	}
	
	void AdjustPillowPosition (MakeBedPillow pillow) {
		iTweenParams tweenParams = new iTweenParams();
		
		// The same local-space parameters drive both tweens, so over 0.2 seconds the pillow slides
		// to the point's origin and takes its rotation.
		tweenParams.position = Vector3.zero;
		tweenParams.rotation = Vector3.zero;
		tweenParams.isLocal = true;
		tweenParams.time = 0.2f;
		
		iTween.MoveTo(pillow.gameObject, tweenParams.ToHash());
		iTween.RotateTo(pillow.gameObject, tweenParams.ToHash());
	}
}
