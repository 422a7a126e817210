/*
 * A basket that slides to a fixed spot when a clothing item is picked up, and back to its start
 * once the item has landed in it. Both tweens set animating until DoneAnimating runs from their
 * onComplete, and Animating reports it.
 */
using UnityEngine;

public class FindBasketScript : DispatchingMonoBehaviour {
	private Vector3 initialPosition;
	private bool animating = false;

	// Use this for initialization
	void Start () {
		initialPosition = transform.position;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void MoveTo() {
		animating = true;
		
		iTweenParams p = new iTweenParams();
		p.position = new Vector3(-0.75f, -0.55f, 0);
		p.onComplete = "DoneAnimating";
		p.onCompleteTarget = gameObject;
		iTween.MoveTo(gameObject, p.ToHash());
	}
	
	void MoveFrom() {
		animating = true;
		
		iTweenParams p = new iTweenParams();
		p.position = initialPosition;
		p.onComplete = "DoneAnimating";
		p.onCompleteTarget = gameObject;
		iTween.MoveTo(gameObject, p.ToHash());
	}

	void DoneAnimating() {
		animating = false;
	}

	public bool Animating() {
		return animating;
	}
}
