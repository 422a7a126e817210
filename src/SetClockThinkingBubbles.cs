/*
 * Shows the animal's thought of which hour to set. Start collects every cloud in the scene and
 * listens to each. AnimateThinkingClouds plays the spawn animation and makes the small, medium and
 * large clouds fully opaque at once. A tenth of a second later it spawns a random number prefab
 * inside the large cloud, and that prefab's number becomes the target. Start must have run before
 * AnimateThinkingClouds, since the cloud list is built there.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SetClockThinkingBubbles : DispatchingMonoBehaviour {

	private List<SetClockCloudsBehaviour> thinkingClouds;

	public List<GameObject> numbers;
	/// <summary>
	/// Holds the inspector value until a number is spawned; the hour pointer reads it when a touch
	/// is released.
	/// </summary>
	public int targetNumber;

	void Start () {
		thinkingClouds = new List<SetClockCloudsBehaviour> (
			UnityObjectHelper.FindObjectsByTypeAsList<SetClockCloudsBehaviour>());
		
		thinkingClouds.ForEach(delegate(SetClockCloudsBehaviour c) {
			c.AddEventListener(this.gameObject);
		});
	}

	void Update () {
	}

	private void InstantiateRandomNumber () {
		// The integer overload excludes the upper bound, so with 3 prefabs the index is 0, 1 or 2.
		int index = UnityEngine.Random.Range(0, numbers.Count);
		
		SetClockCloudsBehaviour largeCloud = thinkingClouds.Find(delegate(SetClockCloudsBehaviour cloud) {
			return cloud.type == SetClockCloudsBehaviour.CloudsType.LargeCloud;
		});
		
		GameObject numberObject = Instantiate(numbers[index]) as GameObject;
		targetNumber = numberObject.GetComponent<SetClockNumbersBehaviour>().number;
		
		numberObject.transform.parent = largeCloud.transform;
		// Centred in the large cloud and moved 0.1 along negative z relative to it, at unit scale
		// in the cloud's space.
		numberObject.transform.localPosition = new Vector3(0, 0, -0.1f);
		numberObject.transform.localScale = Vector3.one;
	}
	
	public void AnimateThinkingClouds () {
		animation.Play("SpawnThinkingClouds");
		
		//set the small cloud alpha to 1
		SetClockCloudsBehaviour smallCloud =  thinkingClouds.Find(delegate(SetClockCloudsBehaviour cloud) {
			return cloud.type == SetClockCloudsBehaviour.CloudsType.SmallCloud;
		});
		smallCloud.SetAlpha(1);

		//set the medium cloud alpha to 1
		SetClockCloudsBehaviour mediumCloud =  thinkingClouds.Find(delegate(SetClockCloudsBehaviour cloud) {
			return cloud.type == SetClockCloudsBehaviour.CloudsType.MediumCloud;
		});
		mediumCloud.SetAlpha(1);
		
		//set the large cloud alpha to 1
		SetClockCloudsBehaviour largeCloud =  thinkingClouds.Find(delegate(SetClockCloudsBehaviour cloud) {
			return cloud.type == SetClockCloudsBehaviour.CloudsType.LargeCloud;
		});
		largeCloud.SetAlpha(1);
		
		Invoke("InstantiateRandomNumber", 0.1f);
	}
}
