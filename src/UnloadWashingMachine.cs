/*
 * Controls the washing machine that holds the utensils. 0.2 s after Start it beeps and starts
 * steam. A touch opens the door, bursts steam, starts the steam timer and disables the collider.
 * OnComplete returns the utensils to the step object and closes the door.
 */
using UnityEngine;

public class UnloadWashingMachine : DispatchingMonoBehaviour {
	public float dragDistanceForOpen;
	
	public Transform untensilParentTransform;
	public Transform untensils;
	public AudioSource beepSound;
	public AudioSource pullSound;
	public AudioSource closeDoorSound;
	
	private GameStepInfo stepInfo;
	private Animation animation;
	private float startDragHeight;
	private float curDragHeight;
	
	private UnloadSteam steam;
	
	private void Start () {
		animation = gameObject.GetComponentInChildren<Animation>();
		
		steam = UnityObjectHelper.FindObjectByType<UnloadSteam>();
		
		untensils.parent = untensilParentTransform;
		
		stepInfo = UnityObjectHelper.FindObjectByType<GameStepInfo>();
		
		Invoke("StartSteam", 0.2f);
	}

	void OnTouch(UnityInputDetectorTouch touch) {
		PlayOpen();
		steam.StartTimer();
		
		// OnMachineOpen is dispatched half a second after the open clip's length has elapsed.
		Invoke("EndOpen", animation["open"].length);
		// disable collider so its not tapable during opening
		gameObject.collider.enabled = false;
	}
	
	void PlayOpen() {
		// emit some steam
		steam.BurstEmit();
		
		animation.Play("open");

		pullSound.Play();
	}

	void StartSteam() {
		beepSound.Play();
		
		steam.StartEmit();
	}
	
	void PlayClose() {
		// Resetting speed and time makes the close clip play forward from its start.
		animation["close"].speed = 1;
		animation["close"].time = 0;
		animation.Play("close");
		
		closeDoorSound.Play();
	}

	void EndOpen() {
		Invoke("NotifyOpenEnd", 0.5f);
	}
	
	void NotifyOpenEnd() {
		DispatchMessage("OnMachineOpen", this);
	}
	
	public void OnComplete() {
		untensils.parent = stepInfo.transform;

		PlayClose();
	}
}
