/*
 * Lets the player set the alarm clock's hour hand. A touch whose forward ray hits the clock's
 * collider arms dragging. While armed, moves turn the pointer toward the finger and keep the
 * ticking sound going. On release, a ray along the pointer's forward axis looks for a number
 * collider. If its number equals the thinking bubbles' target, the pointer snaps to that hour's
 * point, OnSettingCorrectTime and then SetIsFinishedToTrue are dispatched, and move detection is
 * turned off. The sound stops on every release.
 */
using UnityEngine;

public class SetClockHourPointer : DispatchingMonoBehaviour {
	
	private AudioSource hourPointSound;
	private bool settingClock = false;
	
	private GameObject eightPoint;
	private GameObject sevenPoint;
	private GameObject sixPoint;
	
	void Start () {
		hourPointSound = GameObject.Find("MoveHourPointerSound").audio;
		
		sixPoint = GameObject.Find ("SixPoint");
		sevenPoint = GameObject.Find ("SevenPoint");
		eightPoint = GameObject.Find ("EightPoint");
	}
	
	void Update () {
	}
	

	void OnTouch (UnityInputDetectorTouch touch) {
		hourPointSound.Play();
	}
	
	void OnTouchMoveAnywhere (UnityInputDetectorTouch touch) {
		if (settingClock) {
			Vector3 screenPos = touch.position;
			// The touch is turned into a world point and flattened onto the pointer's own z plane,
			// so the pointer only ever turns within that plane.
			Vector3 worldPos = Camera.main.ScreenToWorldPoint(screenPos);
			worldPos = Vector3Helper.ModifyZ(worldPos, transform.position.z);
			
			Vector3 direction = (worldPos - transform.position).normalized;
			// The up vector is perpendicular to the direction within the same plane, so LookAt
			// points the forward axis at the finger without rolling the pointer.
			Vector3 up = Vector3.Cross(direction, Vector3.back);
			transform.LookAt(worldPos, up);
			
			if (!hourPointSound.isPlaying) {
				hourPointSound.Play();
			}
		}
	}

	void OnTouchAnywhere (UnityInputDetectorTouch touch) {
		Vector3 origin = Camera.main.ScreenToWorldPoint((Vector3)touch.position);
		RaycastHit[] hits = Physics.RaycastAll(origin, Vector3.forward);

		bool touchClock = false;
		for (int i=0; i<hits.Length; i++) {
			RaycastHit hit = hits[i];
			if (hit.transform.GetComponent<SetClockAlarmClockCollider>()) {
				touchClock = true;
			}
		}
		// Reassigned on every touch, so a touch that misses the clock disarms dragging even after
		// an earlier one armed it.
		settingClock = touchClock;
	}
	
	void OnTouchReleaseAnywhere (UnityInputDetectorTouch touch) {
		RaycastHit hit;
		
		if (Physics.Raycast(transform.position, transform.forward, out hit)) {
			if (hit.transform != null && hit.transform.GetComponent<SetClockNumberColliders>()) {
				SetClockNumberColliders numberCollider = hit.transform.GetComponent<SetClockNumberColliders>();
			
				// The target is read from the single thinking-bubbles object at release time, so
				// it is whatever number that object last spawned.
				int targetedNumber = UnityObjectHelper.FindObjectByType<SetClockThinkingBubbles>().targetNumber;
			
				if (numberCollider.number == targetedNumber) {
					SetHourPointerToCorrectPosition(targetedNumber);
					DispatchMessage("OnSettingCorrectTime", null);
					DispatchMessage("SetIsFinishedToTrue", null);
					GetComponent<UnityInputDetectorBehaviour>().detectMove = false;
				} else {
					Debug.Log ("wrong");
				}
			}
		}

		hourPointSound.Stop();
	
	}

	private void SetPointer (Vector3 position) {
		position = Vector3Helper.ModifyZ(position, transform.position.z);
		Vector3 direction = (position - transform.position).normalized;
		Vector3 up = Vector3.Cross(direction, Vector3.back);
		transform.LookAt(position, up);
	}
	
	/// <summary>
	/// Only 6, 7 and 8 have snap points. For a target of 7, the pointer turns to SevenPoint; any
	/// other number leaves it where it was released.
	/// </summary>
	private void SetHourPointerToCorrectPosition(int targetNo) {
		if (targetNo == 8) {
			SetPointer(eightPoint.transform.position);
		} else if (targetNo == 7) {
			SetPointer(sevenPoint.transform.position);
		} else if (targetNo == 6) {
			SetPointer(sixPoint.transform.position);
		}
	}
}
