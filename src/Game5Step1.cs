/*
 * Drives one game step as a chain of messages. StartStep plays the power sound and shows the room
 * cover. Once the cover is shown, the room animal appears after half a second. Once the animal is
 * shown, the light circle appears after another half second, and then the thinking cloud. When the
 * key is found it is passed to the animal room, delivering it starts sparks, and when the sparks
 * stop the GameStepManager is told the step is complete. PrepareStep must run before StartStep,
 * since it wires every listener and fills the fields used later.
 */
using UnityEngine;

public class Game5Step1 : MonoBehaviour {
	public FindKeyThinkingCloud thinkingCloudPrefab;

	private FindKeyRoomCover roomCover;
	private FindKeyLightCircle lightCircle;
	private FindKeyRoom room;
	private FindKeyRoomAnimal roomAnimal;
	private AreaSparks areaSparks;

	private GameStepManager gameStepManager;
	private FindKeySounds sounds;

	private void PrepareStep() {
		gameStepManager = UnityObjectHelper.FindObjectByType<GameStepManager>();

		roomCover = GetComponentInChildren<FindKeyRoomCover>();
		roomCover.AddEventListener(gameObject);

		lightCircle = GetComponentInChildren<FindKeyLightCircle>();
		lightCircle.AddEventListener(gameObject);

		room = GetComponentInChildren<FindKeyRoom>();

		FindKeyAnimal animal = FindAndPrepareAnimal();

		roomAnimal = GetComponentInChildren<FindKeyRoomAnimal>();
		roomAnimal.AddEventListener(gameObject);
		roomAnimal.AttachAnimal(animal);

		areaSparks = GetComponentInChildren<AreaSparks>();
		areaSparks.AddEventListener(gameObject);

		sounds = GetComponentInChildren<FindKeySounds>();
	}

	private FindKeyAnimal FindAndPrepareAnimal() {
		HouseAnimal animal = UnityObjectHelper.FindObjectByType<HouseAnimal>();
		// Elephants get 1.3, Monkey, Pig and Raccoon get 1.4, and any other type gets 1. The 180°
		// turn about y then faces the animal the other way.
		animal.transform.localScale = GetAnimalScale(animal.animalType) * Vector3.one;
		animal.transform.Rotate(new Vector3(0, 180, 0));

		AttachThinkingCloudToAnimal(animal);
		animal.gameObject.AddComponent<FindKeyAnimal>();

		return animal.GetComponent<FindKeyAnimal>();
	}

	private float GetAnimalScale(AnimalType animalType) {
		float scale = 1;

		switch (animalType) {
			case AnimalType.Elephant:
			case AnimalType.ElephantFemale:
				scale = 1.3f;
				break;
			case AnimalType.Monkey:
			case AnimalType.Pig:
			case AnimalType.Raccoon:
				scale = 1.4f;
				break;
		}

		return scale;
	}

	private void AttachThinkingCloudToAnimal(HouseAnimal animal) {
		FindKeyThinkingCloud thinkingCloud = InstantiateThinkingCloud();
		thinkingCloud.transform.parent = animal.GetThinkingCloudPoint();
		thinkingCloud.transform.localPosition = Vector3.zero;
	}

	private FindKeyThinkingCloud InstantiateThinkingCloud() {
		GameObject go = (GameObject) Instantiate(thinkingCloudPrefab.gameObject);
		return go.GetComponent<FindKeyThinkingCloud>();
	}

	private void StartStep() {
		sounds.PlayPowerSwitchSound();
		roomCover.ShowCover();
	}

	private void OnRoomCoverShown(FindKeyRoomCover roomCover) {
		Invoke("ShowRoomAnimal", 0.5f);
	}

	private void ShowRoomAnimal() {
		roomAnimal.ShowAnimal();
	}

	private void OnRoomAnimalShown(FindKeyRoomAnimal roomAnimal) {
		Invoke("ShowLightCircle", 0.5f);
	}

	private void ShowLightCircle() {
		lightCircle.ShowCircle();
	}

	private void OnLightCircleShown(FindKeyLightCircle lightCircle) {
		roomAnimal.ShowAnimalThinkingCloud();
	}

	public void OnTargetFound() {
		roomAnimal.HideAnimalThinkingCloud();
		HandoverKeyTargetToAnimalRoom();
	}

	private void HandoverKeyTargetToAnimalRoom() {
		FindKeyTarget keyTarget = room.GetKeyTarget();

		// The key's viewport position under its own camera is read first, so ReceiveKeyTarget can
		// place it at the same screen spot in the animal room.
		roomAnimal.ReceiveKeyTarget(keyTarget, keyTarget.GetViewportPosition());
		// Starts the 3-second wiggle loop while the key waits to be dragged.
		keyTarget.DoPunchScaleIfNotDragged();
	}

	public void OnTargetDelivered() {
		areaSparks.StartSparks();
	}

	public void OnStopSparks(AreaSparks areaSparks) {
		CompleteStep();
	}

	private void CompleteStep() {
		gameStepManager.StepComplete();
	}
}
