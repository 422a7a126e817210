/*
 * Tells listeners which animation the animal should play. Every frame until Stop, it dispatches
 * OnPlayMove while the mower has queued targets and OnPlayIdle otherwise. A bee sting dispatches
 * OnPlayPrick and suppresses those messages until OnPrickEnd.
 */
using UnityEngine;

public class LawnAnimal : DispatchingMonoBehaviour {

	public Transform machineConnectPoint;
	public Transform AnimalConnectPoint;

	private LawnMachine lawnMachine;
	private bool prick;
	private bool stop;

	// Use this for initialization
	void Start () {
		lawnMachine = UnityObjectHelper.FindObjectByType<LawnMachine>();
		stop = false;
	}
	
	// Update is called once per frame
	void Update () {
		if (!stop) {
						UpdateAnimation ();
				}
	}

	public void SetAnimalConnectPoint (Transform point) {
		AnimalConnectPoint = point;
		AdjustPosition();
	}

	/// <summary>
	/// The message is sent on every frame, not only when the moving state changes.
	/// </summary>
	private void UpdateAnimation() {
		if (!prick) {
						if (lawnMachine.isMoving ()) {
								PlayMove ();
						} else {
								PlayIdle ();
						}
				}
	}

	public void Stop(){
		// Idle is sent once before the flag stops any further updates.
		PlayIdle ();
		stop = true;
	}

	private void PlayIdle()
	{
        DispatchMessage("OnPlayIdle", this);
	}
	
	private void PlayMove()
	{
        DispatchMessage("OnPlayMove", this);
	}
	
	private void PlayPrick()
	{
        DispatchMessage("OnPlayPrick", this);
	}

	private void AdjustPosition(){
		//get offset
		Vector3 offset = machineConnectPoint.position - AnimalConnectPoint.position;

        // Example: a machine point at (2,0,0) and an animal point at (1.5,0,0) shift this object
        // by (0.5,0,0).
        transform.position += offset;
	}

	public void OnBeeSting()
	{
		PlayPrick();
		prick = true;
	}

	public void OnPrickEnd()
	{
		prick = false;
	}

	public Vector3 GetOffset()
	{
		var maze = UnityObjectHelper.FindObjectByType<LawnMazeManager>();

		float angle = 0;
		Vector3 axis = Vector3.zero;
		transform.rotation.ToAngleAxis (out angle, out axis);
		Vector3 position = transform.position;
		
		var hit = new RaycastHit();
		return Vector3.zero;
	}
}
