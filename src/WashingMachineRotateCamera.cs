using UnityEngine;

public class WashingMachineRotateCamera : MonoBehaviour
{
	private Transform targetTransform;
	
	private Quaternion startRotation;
	private Vector3 startPosition;
	
	private float rotateTime;
	private float accRotateTime;
	
	private GameObject finishCallbackTarget;
	private string finishCallbackFuncName;

	public void StartRotate(Transform targetTrans, float duration, GameObject callBackTarget = null, string funcName = null)
	{
		targetTransform = targetTrans;
		
		rotateTime = duration;
		accRotateTime = -duration;
		
		startRotation = transform.rotation;
		startPosition = transform.position;
		
		finishCallbackTarget = callBackTarget;
		finishCallbackFuncName = funcName;
		
		// With a duration of zero or less, the callback (if any) fires at once and Update does not
		// move the camera.
		if (duration <= 0 && finishCallbackTarget != null)
		{
			finishCallbackTarget.SendMessage(finishCallbackFuncName);
		}
	}

	// Use this for initialization
	void Start ()
	{
		gameObject.GetComponent<Camera>().clearFlags = CameraClearFlags.Skybox;
		accRotateTime = 0;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (accRotateTime < 0)
		{
			accRotateTime += Time.deltaTime;
			if (accRotateTime >= 0)
			{
				accRotateTime = 0;
				if (finishCallbackTarget != null)
				{
					finishCallbackTarget.SendMessage(finishCallbackFuncName);	
					finishCallbackTarget = null;
				}
			}
			
			// t falls from 1 to 0 as the countdown rises from -rotateTime to 0; with rotateTime 1
			// and a countdown of -0.25, t is 0.25. The first Lerp argument is the target, so t at
			// 0 sits on the target.
			float t = 1 - (accRotateTime + rotateTime) / rotateTime;
			transform.position = Vector3.Lerp(targetTransform.position, startPosition, t);
			transform.rotation = Quaternion.Lerp(targetTransform.rotation, startRotation, t);
		}
	}
}
