/*
 * Drives sponge scrubbing in the sink. StartCleaning stores a callback target and method name,
 * then tweens the sponge in, and its drag is enabled only when that tween ends. Each drag event
 * cuts every SinkCutOutImage under dirtParent at cleanPoint, and the dirty-sponge sprite's alpha
 * is set to the average cleaned fraction. A scrub sound plays once the point has moved far enough
 * while over the sink. At 90% average cleaned, dragging is disabled, the dirt fades over 0.5 s,
 * and the sponge tweens back; when it arrives, the stored method is sent to the target.
 */
using UnityEngine;
public class SinkCleanDirt : MonoBehaviour {
	public GameObject dirtParent;
	public PhysicDrag sponge;
	public Transform spongeMovingTarget;
	public Transform spongeOriginalPosition;
	public PandaHand pandaHand;
	public Transform cleanPoint;
	public tk2dSprite dirtySponge;
	public MeshCollider rubCollider;
	public float soundPlayThreshold = 0.01f; // if dragging distance is larger than this value, play sound
	private float accDraggingMovement; // if dragging distance is larger than soundPlayThreshold, play sound
	private Vector3 lastCleanPointPos; 
	private GameObject finishedCallTarget;
	private string finshedCallFuncName;
	public void StartCleaning(GameObject callTarget, string callFuncName)
	{
		finishedCallTarget = callTarget;
		finshedCallFuncName = callFuncName;
		MoveSpongeIn();
	}

	void Start () {
		sponge.AddEventListener(gameObject);
		sponge.enabled = false;
		// Starting at the threshold lets the first drag over the sink play the sound at once.
		accDraggingMovement = soundPlayThreshold;
		lastCleanPointPos = cleanPoint.position;
	}

	void OnDragStart()
	{

	}
	private bool CollideWithSink(Vector3 pos)
	{
		// Casts from the clean point along +Z; a hit on rubCollider means the sponge is over the
		// sink.
		Ray ray = new Ray(pos, Vector3.forward);
		RaycastHit hit;
		if (rubCollider.Raycast(ray, out hit, Mathf.Infinity))
		{
			return true;
		}
		return false;
	}
	void OnDrag()
	{
		int count = 0;
		float totalRemovingPercentage = 0f;
		foreach (SinkCutOutImage dirtCutter in dirtParent.GetComponentsInChildren<SinkCutOutImage>())
		{
			dirtCutter.CutOutAt(cleanPoint.position);
			count ++;
			totalRemovingPercentage += (1-dirtCutter.GetRemainingPercentage());
			// Accumulated inside the loop; after the first image, the point has not moved, so
			// later iterations add zero.
			accDraggingMovement += (cleanPoint.position - lastCleanPointPos).magnitude;
			lastCleanPointPos = cleanPoint.position;
			if (accDraggingMovement >= soundPlayThreshold && CollideWithSink (cleanPoint.position)) 
			{
				accDraggingMovement = 0f;
				PlaySound();
			}
		}
		if (count >0)
		{
			// 1 minus the remaining fraction is the cleaned fraction; for example, two images at
			// 0.8 and 1.0 cleaned average 0.9, which ends cleaning.
			float averagePercentage = totalRemovingPercentage/count;
			Color color = dirtySponge.color;
			color.a = averagePercentage;
			dirtySponge.color = color;
			if (averagePercentage >= 0.9f)
			{
				sponge.enabled = false;
				foreach (SinkCutOutImage dirtCutter in dirtParent.GetComponentsInChildren<SinkCutOutImage>())
				{
					dirtCutter.StartFadeOut(0.5f);
				}
				MoveSpongeOut();
			}

		}

	}

	void PlaySound()
	{
		AudioSource audioSource = gameObject.GetComponentInChildren<AudioSource>();
		if (audioSource.clip != null && !audioSource.isPlaying)
		{
			audioSource.Play();
		}
	}
	void MoveSpongeIn()
	{
		var ht = new iTweenParams();
		ht.position = spongeMovingTarget.position;
		ht.time = 0.3f;
		ht.onCompleteTarget = gameObject;
		ht.onComplete = "OnSpongeMovedIn";
		iTween.MoveTo(sponge.gameObject, ht.ToHash());

	}
	void MoveSpongeOut()
	{
		var ht = new iTweenParams();
		ht.position = spongeOriginalPosition.position;
		ht.time = 1f;
		ht.onCompleteTarget = gameObject;
		ht.onComplete = "OnMoveSpongeOut";
		iTween.MoveTo(sponge.gameObject, ht.ToHash());
		
	}
	void OnSpongeMovedIn()
	{
		sponge.enabled = true;
	}
	void OnMoveSpongeOut()
	{
		finishedCallTarget.SendMessage(finshedCallFuncName);
	}
}
