/*
 * Drives the house animal's reactions in the cleanup step. Start finds the HouseAnimal, listens to
 * it and shows the worried idle. After the one-shot happy and head-shake clips, the completion
 * handlers fade back to Idle.
 */
using UnityEngine;

public class CleanupAnimal : DispatchingMonoBehaviour {
	private HouseAnimal houseAnimal;
	private Vector3 initPos;
	public bool hidden = false;

	// Use this for initialization
	void Start () {
		houseAnimal = GetComponentInChildren<HouseAnimal>();		
		houseAnimal.AddEventListener(gameObject);

		initPos = transform.position;

		ShowWorried();
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void ShowWorried() {
		CrossFadeAnimation("WorryingIdle");
	}

	public void ShowHappy() {
		CrossFadeAnimation("HappyOnce");
	}

	public void ShowShakeHead() {
		CrossFadeAnimation("ShakeHead");
	}

	private void CrossFadeAnimation(string animation) {
		// Skipping a clip that is already playing keeps repeated calls from restarting it.
		if (!houseAnimal.IsPlayingAnimation(animation)) {
			houseAnimal.CrossFadeAnimation(animation);
		}
	}

	private void OnHappyOnceCompleted() {
		CrossFadeAnimation("Idle");
	}

	private void OnShakeHeadCompleted() {
		CrossFadeAnimation("Idle");
	}
}
