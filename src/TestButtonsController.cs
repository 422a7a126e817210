/*
 * Slides a test camera between hidden and shown marker positions each time its switch is tapped.
 * It also rewrites every text mesh under the camera to describe the next action. The iTween
 * completion callback clears the moving flag, so taps made during the one-second move are ignored.
 */
using UnityEngine;
using System.Collections.Generic;

public class TestButtonsController : MonoBehaviour {

	private bool areButtonsVisible;

	private Camera testCamera;
	private Vector3 hideCameraPosition;
	private Vector3 showCameraPosition;
	private List<tk2dTextMesh> switchButtonTextMeshes;
	private string switchButtonTextShow = "Show test buttons";
	private string switchButtonTextHide = "Hide test buttons";

	private bool isMovingTestCamera;


	
	
	// Use this for initialization
	void Start () {
		testCamera = GetComponentInChildren<Camera>();
		// Registers this object with the camera's input detector, which is how OnTouchAndRelease
		// gets called.
		testCamera.GetComponentInChildren<UnityInputDetectorBehaviour>().addExternalListener(gameObject);
		hideCameraPosition = transform.FindChild("TestCameraHidePosition").localPosition;
		showCameraPosition = transform.FindChild("TestCameraShowPosition").localPosition;
		switchButtonTextMeshes = new List<tk2dTextMesh> (testCamera.GetComponentsInChildren<tk2dTextMesh>());
	}

	public void OnTouchAndRelease(UnityInputDetectorTouch touch) {
		if(!isMovingTestCamera) {
			areButtonsVisible = !areButtonsVisible;
			isMovingTestCamera = true;
			// The text names the next action: once the buttons are shown, it reads the hide
			// prompt.
			SetSwitchButtonText(!areButtonsVisible);
			MoveTestCamera(areButtonsVisible);
		}
	}

	private void SetSwitchButtonText(bool isShowText) {
		string switchButtonText = (isShowText) ? switchButtonTextShow : switchButtonTextHide;
		
		foreach (tk2dTextMesh textMesh in switchButtonTextMeshes) {
			textMesh.text = switchButtonText;
			textMesh.Commit();
		}
	}
	
	private void MoveTestCamera(bool moveToShow) {
		
		Vector3 position = (moveToShow) ? showCameraPosition : hideCameraPosition;
		
		iTweenParams tweenParams = new iTweenParams ();
		tweenParams.position = position;
		tweenParams.time = 1f;
		tweenParams.isLocal = true;
		// The camera overshoots when it arrives at the shown position and pulls back before it
		// leaves for the hidden one.
		tweenParams.easeType = (moveToShow) ? iTween.EaseType.easeOutBack : iTween.EaseType.easeInBack;
		tweenParams.onComplete = "OnTestCameraMoved";
		tweenParams.onCompleteTarget = this.gameObject;
		
		iTween.MoveTo(testCamera.gameObject,tweenParams.ToHash());
	}

	public void OnTestCameraMoved() {
		isMovingTestCamera = false;
	}
}
