/*
 * Hosts the animal in a room seen through its own camera. It attaches the animal at the room's
 * animal point, plays the room's show animation, and takes over the key from the search room. The
 * key keeps its on-screen spot: its viewport position is turned into a world point through
 * roomAnimalCamera and set to the RoomKeyPoint depth. When the key is given to the animal, it
 * makes the animal happy and dispatches OnTargetDelivered.
 */
using UnityEngine;

public class FindKeyRoomAnimal : DispatchingMonoBehaviour {
	public Camera roomAnimalCamera;

	private FindKeyTarget keyTarget;
	private Vector3 keyPoint;
	private FindKeyAnimal animal;
	private HouseAnimalPoint animalPoint;

	private void Start() {
		keyPoint = transform.FindChild("RoomKeyPoint").position;
		animalPoint = GetComponentInChildren<HouseAnimalPoint>();
		AnimationHelper.SetToPercentage(animation, 0);
	}

	public void AttachAnimal(FindKeyAnimal animal) {
		this.animal = animal;
		this.animal.SetEyesCamera(roomAnimalCamera);
		animalPoint.AttachAnimal(animal.GetComponent<HouseAnimal>());
	}

	public void ShowAnimal() {
		AnimationHelper.SetToPercentageAndPlay(animation, 0);
	}

	public void OnAnimalShown() {
		animal.ShowAnimalWorried();
		DispatchMessage("OnRoomAnimalShown", this);
	}

	public void ShowAnimalThinkingCloud() {
		animal.ShowThinkingCloud();
	}

	public void HideAnimalThinkingCloud() {
		animal.HideThinkingCloud();
	}

	public void ReceiveKeyTarget(FindKeyTarget keyTarget, Vector3 keyViewport) {
		AttachKeyTarget(keyTarget, keyViewport);
		this.keyTarget = keyTarget;
		this.keyTarget.EnableDragging();
		this.keyTarget.AddEventListener(gameObject);
	}

	private void AttachKeyTarget(FindKeyTarget keyTarget, Vector3 keyViewport) {
		Vector3 point = roomAnimalCamera.ViewportToWorldPoint(keyViewport);
		// x and y come from the camera conversion, and z comes from RoomKeyPoint, so the key lies
		// in the room's plane.
		point = Vector3Helper.ModifyZ(point, keyPoint.z);

		Transform targetTransform = keyTarget.transform;
		targetTransform.parent = transform;
		targetTransform.position = point;
	}

	public void OnKeyTargetGivenToAnimal(FindKeyTarget keyTarget) {
		animal.ShowAnimalHappy();
		DispatchMessage("OnTargetDelivered", null);
	}
}
