/*
 * Moves a toaster button sprite between two marker children in local space with iTween and lets
 * the owner switch the button's collider on or off. At start it registers this object as an
 * external listener on the input detector under the sprite.
 */
using UnityEngine;

public class BreakfastToastMachineButtonBehaviour : DispatchingMonoBehaviour
{
	private Transform toastButton;
	private Transform initialButtonPos;
	private Transform finalButtonPos;
		
	// Use this for initialization
	void Start ()
	{
		toastButton = transform.FindChild ("ButtonSprite");
		initialButtonPos = transform.Find ("StartButtonPos");
		finalButtonPos = transform.Find("FinalButtonPos");
		toastButton.GetComponentInChildren<UnityInputDetectorBehaviour> ().addExternalListener (gameObject);
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	public void MoveButtonDown()
	{
		Vector3 buttonFinalPos = GetFinalButtonPos ();

		iTweenParams tweenParams = new iTweenParams();
		tweenParams.position = buttonFinalPos;
		// Slow press at speed 0.2 that starts after 0.4 seconds. isLocal makes the marker's
		// localPosition the target; this works because the sprite and both markers are children of
		// this object.
		tweenParams.speed = 0.2f;
		tweenParams.delay = 0.4f;
		tweenParams.isLocal = true;
		iTween.MoveTo (toastButton.gameObject, tweenParams.ToHash ());
	}

	public void MoveButtonToStartPosition()
	{
		Vector3 buttonInitialPos = GetInitialButtonPos ();

		iTweenParams tweenParams = new iTweenParams();
		tweenParams.position = buttonInitialPos;
		// Ten times faster than the press, so the button snaps back.
		tweenParams.speed = 2.0f;
		tweenParams.isLocal = true;
		iTween.MoveTo (toastButton.gameObject, tweenParams.ToHash ());
	}

	public Vector3 GetInitialButtonPos()
	{
		return initialButtonPos.localPosition;
	}

	public Vector3 GetFinalButtonPos()
	{
		return finalButtonPos.localPosition;
	}

	public void EnableButtonCollider()
	{
		// Uses the first BoxCollider found on this object or its children.
		transform.GetComponentInChildren<BoxCollider>().enabled = true;
	}

	public void DisableButtonCollider()
	{
		transform.GetComponentInChildren<BoxCollider>().enabled = false;
	}
}
