/*
 * Places a dirt sprite at a random offset of up to 0.4 units on X and Y and freezes it on a random
 * frame from 0 to 3. Once it has been moved 0.05 units or more from that spot, it starts its fade
 * animation a single time. DestroyDirt dispatches OnDirtDestroy to listeners before destroying the
 * object.
 */
using UnityEngine;

public class DirtScript : DispatchingMonoBehaviour
{
	private Vector3 initialPosition;
	private bool fadedOut;

	private tk2dAnimatedSprite animSprite;

	void Start()
	{
		animSprite = GetComponentInChildren<tk2dAnimatedSprite>();

		initialPosition = transform.position;
		SetPosition();
		int randomFrame = Random.Range(0, 4);
		SetFrame(randomFrame);

	}

	void LateUpdate()
	{
		if (!fadedOut)
		{
			float distanceMoved = Vector3.Distance(initialPosition, transform.position);
			if (distanceMoved >= .05f)
			{
				StartFadeAnimation();
				fadedOut = true;
			}
		}
	}

	public void StartFadeAnimation()
	{
		animation.Play();
	}

	void SetFrame(int frame)
	{
		animSprite.Play();
		animSprite.SetFrame(frame);
		animSprite.Stop();
	}

	void SetPosition()
	{
		float randomAmount = .4f;
		float x = initialPosition.x + Random.Range(-randomAmount, randomAmount);
		float y = initialPosition.y + Random.Range(-randomAmount, randomAmount);
		// The jittered spot becomes the reference point, so LateUpdate measures movement from
		// where the dirt was placed, not from where the prefab spawned.
		initialPosition = Vector3Helper.ModifyXY(initialPosition, x, y);
		transform.position = initialPosition;
	}

	public void DestroyDirt()
	{
		DispatchMessage("OnDirtDestroy", null);
		GameObject.Destroy(gameObject);
	}
}
