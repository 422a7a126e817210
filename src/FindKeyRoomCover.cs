/*
 * Dark cover over the room. ShowCover plays its animation from the start, OnCoverShown pauses it
 * by setting the speed to 0, and HideCover resumes it so it plays out. OnCoverHidden then rewinds
 * it to the start. While the cover is visible, touches move the light circle.
 */
using UnityEngine;

public class FindKeyRoomCover : DispatchingMonoBehaviour {
	private FindKeyLightCircle lightCircle;
	private Transform coverSprite;
	private Transform coverArea;

	private bool isCoverVisible = false;

	private void Start() {
		lightCircle = GetComponentInChildren<FindKeyLightCircle>();
		coverSprite = transform.FindChild("CoverSprite");
		coverArea = transform.FindChild("CoverArea");

		// Touches on the CoverArea child arrive in OnTouch.
		coverArea.GetComponent<UnityInputDetectorBehaviour>().addExternalListener(gameObject);

		AnimationHelper.SetToPercentage(animation, 0);
	}

	public void OnTouch(UnityInputDetectorTouch touch) {
		if (isCoverVisible) {
			lightCircle.MoveCircleToScreenPoint(touch.position);
		}
	}

	public void ShowCover() {
		if (!isCoverVisible) {
			isCoverVisible = true;
			AnimationHelper.SetToPercentageAndPlay(animation, 0);
		}
	}

	public void HideCover() {
		if (isCoverVisible) {
			isCoverVisible = false;
			AnimationHelper.SetPlaySpeed(animation, 1);
		}
	}

	private void OnCoverShown() {
		AnimationHelper.SetPlaySpeed(animation, 0);
		DispatchMessage("OnRoomCoverShown", this);
	}

	private void OnCoverHidden() {
		isCoverVisible = false;
		AnimationHelper.SetToPercentage(animation, 0);
		DispatchMessage("OnRoomCoverHidden", this);
	}
}
