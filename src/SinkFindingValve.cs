/*
 * Runs the find-the-valve stage. After StartFinding stores a callback, Update bursts bubbles and
 * plays a bubble sound every bubbleInterval seconds, and touches on this collider show water rings
 * at the hit point. The valve's drag events arrive here. When the valve has moved draggingDistance
 * or more in X-Y from the drag start, the stored method is sent, the drag is stopped and disabled,
 * and StopFinding tweens the valve away and disables this collider. A release short of that
 * distance tweens the valve back; when the away tween ends, the sink chain's gravity is removed.
 */
using UnityEngine;

public class SinkFindingValve : MonoBehaviour {

	public SinkVavle valve;

	public Vector3 waterRingsOffset = new Vector3(0f, 0.1f, 0f);
	public SinkWaterRings waterRings;

	public SinkChain sinkChain;

	public Transform dirtyZ;

	public ParticleSystem bubbles;
	public float bubbleInterval = 4f;

	public float draggingDistance;
	private Vector3 dragStartPos;


	private bool canStartFinding;
	private bool touched;

	private float accBubbleTime;

	private GameObject finishedCallTarget;
	private string finishedCallFancName;
	public void StartFinding(GameObject callTarget, string callFuncName)
	{
		canStartFinding = true;
		// The first burst waits a full interval; after each burst, the timer is reset negative so
		// the bursts repeat.
		accBubbleTime = - bubbleInterval;
		finishedCallTarget = callTarget;
		finishedCallFancName = callFuncName;
	}
	public void StopFinding()
	{
		valve.Found(gameObject, "OnValveMovingFinished");
		waterRings.Stop();
		canStartFinding = false;
		collider.enabled = false;
	}

	void Start () {
		canStartFinding = false;
		touched = false;
		valve.drag.AddEventListener(gameObject);

	}

	void Update()
	{
		if (canStartFinding && accBubbleTime < 0f)
		{
			accBubbleTime += Time.deltaTime;
			if (accBubbleTime >= 0f)
			{
				bubbles.Play();
				PlayBubbleSound();
				accBubbleTime = - bubbleInterval;
			}
		}
	}
	void OnDragStart()
	{
		dragStartPos = valve.gameObject.transform.position;
		touched = true;
		waterRings.Play();
	}
	void OnDrag()
	{
		if (touched)
		{
			CheckTouching();
		}
		// Checking on every drag event lets success fire mid-drag, without waiting for release.
		if (CheckDraggingScuess())
		{
			DraggingScucess();
		}
	}

	void OnDragEnd()
	{
		if (CheckDraggingScuess())
		{
			DraggingScucess();
		}
		else
		{
			valve.MoveBackTo(dragStartPos);
			
		}

	}

	private bool CheckDraggingScuess()
	{
		Vector3 point1 = valve.gameObject.transform.position;
		// Z is zeroed so only movement in the screen plane counts toward draggingDistance.
		point1.z = 0f;
		Vector3 point2 = dragStartPos;
		point2.z = 0f;

		if (Vector3.Distance(point2, point1) >= draggingDistance)
		{
			return true;
		}
		return false;
	}
	void DraggingScucess()
	{

		waterRings.Stop();
		finishedCallTarget.SendMessage(finishedCallFancName);
		touched = false;
		StopFinding();
		valve.drag.StopDragging();
		valve.drag.enabled = false;
	}
	void OnTouch()
	{
		if (!canStartFinding)
		{
			return;
		}
		touched = true;
		waterRings.Play();
		CheckTouching();
	}
	void OnTouchMoveAnywhere()
	{
		if (!canStartFinding)
		{
			return;
		}
		CheckTouching();
	}
	
	void CheckTouching()
	{
		Ray ray = Camera.mainCamera.ScreenPointToRay(SinkCommon.GetTouchPosition());
		RaycastHit hitInfo;
		
		// Raycasts from the camera through the touch point onto this collider; a miss hides the
		// rings.
		if (collider.Raycast(ray, out hitInfo, Mathf.Infinity))
		{
			if (!waterRings.IsPlaying())
			{
				waterRings.Play();
			}
			Vector3 pos = hitInfo.point;
			// The rings sit at dirtyZ's depth, shifted by waterRingsOffset.
			pos.z = dirtyZ.position.z;
			waterRings.UpdatePosition(pos + waterRingsOffset);
		}
		else
		{
			waterRings.Stop();
		}
	}
	
	
	void OnTouchReleaseAnywhere()
	{
		if (waterRings.IsPlaying())
		{
			
			waterRings.Stop();
		}
		touched = false;
	}

	void OnValveMovingFinished()
	{
		sinkChain.RemoveGravity();
		Invoke("StopSinkChain", 3f);
	}
	void StopSinkChain()
	{
	}
	void PlayBubbleSound()
	{
		AudioSource audioSource = gameObject.GetComponentInChildren<AudioSource>();
		if (audioSource.clip != null)
		{
			audioSource.PlayOneShot(audioSource.clip);
		}
	}
}
