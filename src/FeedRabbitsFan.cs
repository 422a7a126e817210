/*
 * Toggles a fan when its pull cord is tugged downward and tells the feeding controller about the
 * wind. A touch records its y position, and a later move at least 0.1 lower flips the state. Each
 * flip stretches the cord and bounces it back while LateUpdate pins the pendant to its anchor.
 * Switching on winds the fan back, then spins it every frame and asks for a rabbit to enjoy the
 * wind. Switching off stops the spin, lets the fan run down and clears the rabbits' wind state.
 */
using UnityEngine;

/*
 * 风扇
 * 风扇的转动会对兔子有影响
 * 也可以开关
 * 参考 FeedRabbitsLightSwitch 来理解
 */
public class FeedRabbitsFan : MonoBehaviour 
{
	public FeedRabbitsFeedingRabbits feedingRabbits;
	public Transform fan;
	public Transform lineParent;
	public Transform pendant;
	public Transform pendantPosition;
	public AudioSource rotatingAudioSource;
	public AudioSource switchAudioSource;

	private bool isOn;
	private float startTouchY;
	private bool touched;
	private bool isLineAnimationPlaying;
	private bool startRotate;

	public bool IsOn
	{
		get{	return isOn;}
	}

	void Start () 
	{
		isOn = false;
		startTouchY = 0f;
		isLineAnimationPlaying = false;
	}

	void LateUpdate()
	{
		if(isLineAnimationPlaying)
		{
			pendant.position = pendantPosition.position;
		}
		
		if(startRotate)
		{
			RotateFan();
		}
	}

	private void OnTouch(UnityInputDetectorTouch touch)
	{
		startTouchY = touch.position.y;
		touched = true;
	}

	private void OnTouchMoveAnywhere(UnityInputDetectorTouch touch)
	{
		// touched is cleared after a toggle, so one drag flips the fan only once; the finger has
		// to touch the cord again for the next flip.
		if(touched && startTouchY - touch.position.y >= 0.1f)
		{
			if(!isOn)
			{
				PlayLineAnimationOne();
				PlayFanOnAnimationOne();
			}
			else
			{
				startRotate = false;

				PlayLineAnimationOne();
				PlayFanOffAnimation();
				feedingRabbits.HandleFanOff();
			}

			// isOn flips right after the animations start, so PlayFanOnAnimationTwo, which runs
			// 0.5 s later as the tween's onComplete, sees the new value.
			isOn = !isOn;

			if(switchAudioSource.clip != null)
			{
				switchAudioSource.Play();
			}

			touched = false;
		}
	}

	private void OnTouchReleaseAnywhere(UnityInputDetectorTouch touch)
	{
		touched = false;
	}

	private void PlayLineAnimationOne()
	{
		isLineAnimationPlaying = true;

		iTweenParams itp = new iTweenParams();
		itp.scale = new Vector3(1f, 1.5f, 1f);
		itp.time = 0.3f;
		itp.easeType = iTween.EaseType.linear;
		// The onComplete strings name methods on this object, so renaming PlayLineAnimationTwo or
		// OnLineAnimationComplete breaks the chain.
		itp.onCompleteTarget = gameObject;
		itp.onComplete = "PlayLineAnimationTwo";

		iTween.ScaleTo(lineParent.gameObject, itp.ToHash());
	}

	private void PlayLineAnimationTwo()
	{
		iTweenParams itp = new iTweenParams();
		itp.scale = new Vector3(1f, 1f, 1f);
		itp.time = 0.3f;
		itp.easeType =  iTween.EaseType.easeOutBounce;
		itp.onCompleteTarget = gameObject;
		itp.onComplete = "OnLineAnimationComplete";
		
		iTween.ScaleTo(lineParent.gameObject, itp.ToHash());
	}

	private void OnLineAnimationComplete()
	{
		isLineAnimationPlaying = false;
	}

	private void PlayFanOnAnimationOne()
	{
		iTweenParams itp = new iTweenParams();
		
		float fanAngleZ = fan.gameObject.transform.localRotation.eulerAngles.z;
		itp.rotation = new Vector3(0f, 0f, fanAngleZ - 180f);
		itp.isLocal = true;
		itp.time = 0.5f;
		itp.easeType = iTween.EaseType.easeInSine;
		itp.onCompleteTarget = gameObject;
		itp.onComplete = "PlayFanOnAnimationTwo";

		iTween.RotateTo(fan.gameObject, itp.ToHash());
	}
	
	private void PlayFanOnAnimationTwo()
	{
		if(isOn)
		{
			feedingRabbits.SetRabbitWantedToEnjoyFan();
		}

		startRotate = true;
		
		if(rotatingAudioSource.clip != null)
		{
			rotatingAudioSource.Play();
		}
	}

	private void RotateFan()
	{
		fan.transform.RotateAroundLocal(Vector3.forward, -20f * Time.deltaTime);
	}

	private void PlayFanOffAnimation()
	{
		if (rotatingAudioSource.clip != null)
		{
			rotatingAudioSource.Stop();
		}

		iTween.Stop(fan.gameObject);

		iTweenParams itp = new iTweenParams();
		
		float fanAngleZ = fan.gameObject.transform.localRotation.eulerAngles.z;
		// Targets two and a half turns (900 degrees) back from the current angle over one second
		// with ease-out, so the fan appears to run down.
		itp.rotation = new Vector3(0f, 0f, fanAngleZ - 900f);
		itp.isLocal = true;
		itp.time = 1f;
		itp.easeType = iTween.EaseType.easeOutSine;
		itp.onCompleteTarget = gameObject;
		itp.onComplete = "OnFanOff";
		
		iTween.RotateTo(fan.gameObject, itp.ToHash());
	}

	private void OnFanOn()
	{
	}

	private void OnFanOff()
	{
		Debug.Log("fanoff");
	}
}
