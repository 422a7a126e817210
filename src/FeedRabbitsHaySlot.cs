/*
 * Hands out spots in the hay box. Awake marks each child of hayPointsParent as free and makes the
 * box's own hay unavailable. GetHayPoint claims a free spot and ReleasePoint frees it again.
 */
using UnityEngine;
using System.Collections.Generic;

/*
 * 干草盒子
 */
public class FeedRabbitsHaySlot : FeedRabbitsSlot
{
	public Transform hayPointsParent;

	private Dictionary<Transform, bool> usingPoints;

	public Transform GetHayPoint()
	{
		foreach(Transform t in usingPoints.Keys)
		{
			if(!usingPoints[t])
			{
				usingPoints[t] = true;
				return t;
			}
		}
		
		// Reached when every point is claimed; the caller gets null.
		Debug.LogError("there is no available hay point!");
		return null;
	}

	public void ReleasePoint(Transform point)
	{
		// Setting the indexer adds a missing key, so passing a transform that was never a hay
		// point adds it as a free point.
		usingPoints[point] = false;
	}

	private void Awake()
	{
		usingPoints = new Dictionary<Transform, bool>();
		
		for(int i = 0; i < hayPointsParent.childCount; i++)
		{
			Transform t = hayPointsParent.GetChild(i);
			usingPoints.Add(t, false);
		}
		
		gameObject.GetComponentInChildren<FeedRabbitsStuff>().IsAvailable = false;
	}
}
