/*
 * Makes the bee chase the animal in bursts: DetectAnimal waits a random beat, starts an iTween
 * move toward the animal and schedules itself again. Touching an object with a LawnAnimal in its
 * children dispatches OnBeeStingAnimal and stuns the bee for stunDuration before the chase
 * resumes. Stop ends both loops.
 */
using UnityEngine;
using System.Collections;

public class LawnBee : DispatchingMonoBehaviour {

	public float chaseSpeed;
	public float stunDuration;
	public Vector2 heartBeatTimeRange;
	public Transform startPosition;

	public Transform animalTransform;

	private Vector3 curTargetPosition;
	private bool catchedAnimal;
	private bool gameOver;

	// Use this for initialization
	void Start () {
		catchedAnimal = false;
		StartCoroutine(DetectAnimal());
	}
	
	void OnCollisionEnter(Collision collision){
		if (gameOver) {
						return;
				}
		// catchedAnimal keeps one contact from stinging twice before the stun ends.
		if (!catchedAnimal && collision.gameObject.GetComponentInChildren<LawnAnimal>() != null) {
			catchedAnimal = true;
            DispatchMessage("OnBeeStingAnimal", this);
			// The pending beat is dropped: Stun starts the chase again after the stun.
			StopAllCoroutines();
			StartCoroutine(Stun());
		}
	}

	private IEnumerator DetectAnimal(){
		// The float Random.Range draws a value between x and y, so a range of (2,4) waits, for
		// example, 3.1 seconds.
		float curHeartBeatTime = Random.Range (heartBeatTimeRange.x, heartBeatTimeRange.y);
		yield return new WaitForSeconds (curHeartBeatTime);
		if (!gameOver && !catchedAnimal) {
			curTargetPosition = animalTransform.position;
			ChaseAnimal(curHeartBeatTime);
			StartCoroutine(DetectAnimal());
		}
	}

	private void ChaseAnimal(float time){
		Hashtable hash = new Hashtable ();
		hash.Add ("position", animalTransform);
		hash.Add ("speed", chaseSpeed);
		hash.Add ("looktarget", animalTransform);
		hash.Add ("easetype", iTween.EaseType.linear);
		iTween.MoveTo (gameObject, hash);
	}

	public void Stop()
	{
		iTween.Stop ();
		gameOver = true;
	}

	private IEnumerator Stun(){
		iTween.Stop ();
		yield return new WaitForSeconds (stunDuration);
		// The gameOver check keeps a stun that ends after Stop from restarting the chase.
		if (!gameOver) {
			catchedAnimal = false;
			StartCoroutine (DetectAnimal ());
		} 
	}
}
