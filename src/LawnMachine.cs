/*
 * Moves the mower cell by cell through a queue of target transforms. Each Update first checks the
 * head target. If the target is off both axes, the mower snaps to its current cell and drops the
 * queue. If the target is reached, the mower snaps to the cell centre and dequeues it. The mower
 * then steps toward the head target and faces it. LockMove(true) empties the queue and refuses new
 * targets, and unlocking gives a speed burst lasting fasterMoveDuration seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class LawnInvalidArea {
	public Vector2 startCellId;
	public Vector2 endCellId;
}

public class LawnMachine : DispatchingMonoBehaviour {

	public float moveSpeed;
	public float fasterMoveSpeed;
	public float fasterMoveDuration;
	public Transform animalTransform;

	private GameStepInfo stepInfo;
	private LawnMazeManager maze;

	/// <summary>
	/// The head of the list is the current target, and SetTarget refuses duplicates, so a transform
	/// is queued at most once.
	/// </summary>
	private List<Transform> mTargetList;
	private Vector3 targetDirection;
	private Quaternion preRotation;
	private bool isLocked;
	private float curSpeed;

	// Use this for initialization
	void Start () {
		stepInfo = UnityObjectHelper.FindObjectByType<GameStepInfo>();
		maze = UnityObjectHelper.FindObjectByType<LawnMazeManager>();
		mTargetList = new List<Transform> ();
		curSpeed = moveSpeed;
	}
	
	// Update is called once per frame
	void Update () {

		UpdateTarget ();

		if (mTargetList.Count != 0) {
			// MoveTowards never passes the target; with curSpeed 2 and a 0.02 s frame, the step is
			// 0.04 units.
			transform.position = Vector3.MoveTowards (transform.position, mTargetList [0].position, Time.deltaTime * curSpeed);
		}
	}

	void UpdateTarget ()
	{
		if (mTargetList.Count == 0) {
			return;
		}

		// Z is dropped so that only the XY offset decides whether the move is straight, diagonal
		// or arrived.
		Vector3 position = new Vector3 (transform.position.x, transform.position.y, 0);
		Vector3 target = new Vector3 (mTargetList [0].position.x, mTargetList [0].position.y, 0);
		Vector3 direction = target - position;
				
		// The product is non-zero only when both x and y differ. For example, (1, 0.5) gives 0.5
		// and resets the path, while (1, 0) gives 0 and passes.
		if (direction.x * direction.y != 0) {
			LawnMazeCell cell = maze.getCellAtPosition (transform.position);
			transform.position = cell.transform.position;
			CleanList ();
		}
		//Destination is 0
		else if (Vector3.Magnitude (direction) < 0.0001f){
			LawnMazeCell cell = maze.getCellAtPosition (transform.position);
			if(cell!=null){
				transform.position = cell.transform.position;
				mTargetList.RemoveAt (0);
			}
		}

		// Rotation runs after any dequeue so that the mower faces the next target.
		if (mTargetList.Count > 0) {
			UpdateRotation (getTargetDirectionAngle (mTargetList [0]));
		}
	}

	public void SetTarget (Transform target)
	{
		if (target != null && !isLocked && !mTargetList.Contains(target)) {
			mTargetList.Add (target);
		}
	}

	public void SetStartPosition (Vector3 position)
	{
		transform.position = new Vector3 (position.x, position.y, transform.position.z);		
	}

	public void Stop ()
	{
		CleanList ();
	}

	public bool isMoving() {
		return mTargetList.Count == 0 ? false : true; 
	}

	public void LockMove (bool lockMove)
	{
		isLocked = lockMove;
		if (isLocked) {
			Stop();
		} else {
			StartCoroutine(SpeedUp());
		}
	}

	private IEnumerator SpeedUp()
	{
		curSpeed = fasterMoveSpeed;
		yield return new WaitForSeconds (fasterMoveDuration);
		curSpeed = moveSpeed;
	}

	private float getTargetDirectionAngle(Transform target)
	{
			targetDirection = target.position - transform.position;
			// Because these are exact zero tests, any off-axis direction yields -1, which leaves
			// the rotation unchanged.
			if (targetDirection.x > 0 && targetDirection.y == 0) // right
				return 270;
			if (targetDirection.x < 0 && targetDirection.y == 0) // left
				return 90;
			if (targetDirection.y > 0 && targetDirection.x == 0) // up
				return 0;
			if (targetDirection.y < 0 && targetDirection.x == 0) // down
				return 180;
		
		//Wrong -> Do nothing
		return -1;
	}

	//Update rotation 
	private void UpdateRotation (float directAngle)
	{
        if (directAngle == -1)
			return;
	
		var targetRotation =  Quaternion.AngleAxis (directAngle, Vector3.forward);
		float targetHeightAngle = 40f;
		// Horizontal headings (90 and 270) also get a 40 degree tilt about X.
		if (directAngle == 90 || directAngle == 270) {
			targetRotation =  Quaternion.Euler (targetHeightAngle, targetRotation.eulerAngles.y, directAngle);
		} else {
			targetRotation =  Quaternion.Euler (0f, targetRotation.eulerAngles.y, directAngle);
		}
		// Position correction runs only when the mower actually turns.
		if(preRotation != targetRotation){
			transform.rotation = targetRotation;
			PositionCorrection ();
            CorrectPositionForAnimal();
		}
		preRotation = transform.rotation;
	}

	private bool TargetInList(Transform newTarget)
	{
		for (int i = 0; i < mTargetList.Count; i ++) {
			if (mTargetList[i] == newTarget) return true;
		}
		return false;
	}

	/// <summary>
	/// Returns true when the mower moves along one axis and the segment from the last queued target
	/// to newTarget lies along that same axis.
	/// </summary>
	private bool NewTargetInTheSameLine(Transform newTarget)
	{
		if (mTargetList.Count == 0)
						return false;
		Vector3 currentDirection = mTargetList [0].position - transform.position;
		Vector3 directionLast = newTarget.position - mTargetList [mTargetList.Count - 1].position;

		if (currentDirection.x != 0 && currentDirection.y == 0 // moving left or right 
				&& directionLast.x != 0 && directionLast.y == 0) //and then inserting 
						return true;
	
		if (currentDirection.y != 0 && currentDirection.x == 0 // moving up or down 
				&& directionLast.y != 0 && directionLast.x == 0) //and then inserting 
						return true;
	
		return false;
	}

	private void CleanList()
	{
		while (mTargetList.Count > 0) {
			mTargetList.RemoveAt(0);
		}
		mTargetList.Clear();
	}

	//Correct position when turn right/left
	private void PositionCorrection ()
	{
		if (mTargetList.Count == 0)
			return;
		float minCorrect = 0.01f;
		//Be going left/right => Correct pos
		Vector3 offSet = mTargetList [0].position - transform.position;
		// Within 0.01 of the target on one axis, that axis is snapped. For example, an offset of
		// (0.005, 1) becomes (0, 1), so the next UpdateTarget sees a straight move instead of a
		// diagonal one that would clear the queue.
		if(Mathf.Abs(offSet.x) < minCorrect){//correct x
			transform.position += new Vector3(offSet.x, 0, 0);
		}
		if(Mathf.Abs(offSet.y) < minCorrect){// correct y
			transform.position += new Vector3(0, offSet.y, 0);
		}
	}

	private void CorrectPositionForAnimal () {
		//get offset from machine to animal
		Vector3 offset = transform.position - animalTransform.position;
		offset.z = 0;
	}
}
