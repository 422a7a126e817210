using UnityEngine;
using System.Collections.Generic;

public class RewardPage : MonoBehaviour {
	
	public GameObject toySlotPrefab; 
	private bool isFull;
	private Dictionary<int, RewardToyPoint> toyPoints = new Dictionary<int, RewardToyPoint>();
	
	/// <summary>
	/// Initialises the fixed size toy point array with the data instances
	/// </summary>
	public void Initialize() {
		toyPoints = GetToyPoints();
	}

	/// <summary>
	/// Loops all childern in a transform that contain the script RewardToyPoint and adds them to the
	/// toyPoints Dictionary
	/// </summary>
	/// <returns>The toy points.</returns>
	private Dictionary<int, RewardToyPoint> GetToyPoints() {
		Dictionary<int, RewardToyPoint> toyPointsDictionary = new Dictionary<int, RewardToyPoint>();
		List<RewardToyPoint> points = new List<RewardToyPoint>(transform.GetComponentsInChildren<RewardToyPoint>());
		points.ForEach(delegate(RewardToyPoint point) {
			// Add throws if two child points share an id.
			toyPointsDictionary.Add(point.id, point);
		});
		return toyPointsDictionary;
	}

	
	/// <summary>
	/// Finds the first free toy point from the toy points array when purchasing
	/// </summary>
	/// <returns>The next available toy point.</returns>
	private RewardToyPoint GetNextAvailableToyPoint() {
		RewardToyPoint pointRef = null;
		// Only ids below 100 can be picked, and null is returned when no point is free.
		int lowestId = 100;
		
		foreach(KeyValuePair<int, RewardToyPoint> entry in toyPoints) {
			if(entry.Value.isFree) {
				if(entry.Key < lowestId) {
					pointRef = entry.Value;
					lowestId = entry.Key;
				}
			}
		}
		return pointRef;
	}
	
	
	/// <summary>
	/// Filters the toy point array to a new array containing only points
	/// that are free
	/// </summary>
	/// <returns>The free points.</returns>
	private Dictionary<int, RewardToyPoint> GetFreePoints() {
		Dictionary<int, RewardToyPoint> freePoints = new Dictionary<int, RewardToyPoint>();
		for(int i = 0; i < toyPoints.Count; i++) {
			// Uses the loop index as a key, so it assumes the point ids are exactly 0 to Count-1.
			if(toyPoints[i].isFree) {
				freePoints.Add(toyPoints[i].id, toyPoints[i]);
			}
		}
		return freePoints;
	}
	
	/// <summary>
	/// Gets the free toy point that is closest to the given position
	/// </summary>
	/// <returns>The closest available toy point.</returns>
	private RewardToyPoint GetClosestAvailableToyPoint(Vector3 pos) {
		Dictionary<int, RewardToyPoint> freePoints = GetFreePoints();
		RewardToyPoint currentPoint = null;
		// Points 100 units or more away are never chosen, so this can return null.
		float shortestDistance = 100f;
		
		foreach(KeyValuePair<int, RewardToyPoint> entry in freePoints) {
			float currentDistance = Vector3.Distance(pos, entry.Value.transform.position);
			if(currentDistance < shortestDistance){
				shortestDistance = currentDistance;
				currentPoint = entry.Value;
			}
		}
		return currentPoint;
	}
	
	/// <summary>
	/// Checks if all toy points are occupied.
	/// </summary>
	/// <returns><c>true</c>, if full was ised, <c>false</c> otherwise.</returns>
	public bool IsFull() {
		bool full = true;
		for(int i = 0; i < toyPoints.Count; i++) {
			if(toyPoints[i].isFree) {
				full = false;
			}
		}
		return full;
	}
	
	/// <summary>
	/// Creates a new toy slot based on the given toy script and spawns it either on a free
	/// point if the toy was bought, or by the spawn location already defined through drag'n'drop
	/// </summary>
	/// <param name="toy">Toy.</param>
	/// <param name="buy">If set to <c>true</c> buy.</param>
	/// <param name="pos">Position</param>
	public void AddToySlot(ToyScript toy, bool buy, Vector3 pos) {
		GameObject newToy = (GameObject) Instantiate(toySlotPrefab);
		newToy.transform.parent = this.transform;
		// Vector3.back acts as the marker for "no drop position", and then the lowest free id is
		// used.
		if(pos != Vector3.back){
			RewardToyPoint point = GetClosestAvailableToyPoint(pos);
			newToy.transform.localPosition = point.transform.localPosition;
			point.isFree = false;
		} else {
			RewardToyPoint point = GetNextAvailableToyPoint();
			newToy.transform.localPosition = point.transform.localPosition;
			point.isFree = false;
		}
		newToy.GetComponentInChildren<ToySlot>().InitiateSlot(toy, true);
		if(buy) {
			newToy.GetComponentInChildren<ToySlot>().PlaySparkle();
		}
	}
}
