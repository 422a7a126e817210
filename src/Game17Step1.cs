/*
 * Runs the room cleanup step. StartStep listens to every CleanupRoomItem and to the AreaSparks.
 * PrepareStep sets up the house animal as a CleanupAnimal and parks it at the CleanupAnimalPoint.
 * Each placed item sends IsCompleted; once all are stored, the animal cheers and sparks start.
 * When the sparks stop, the GameStepManager is told the step is done.
 */
using UnityEngine;
using System.Collections.Generic;

public class Game17Step1 : MonoBehaviour {
	List<CleanupRoomItem> roomItems;
	AreaSparks areaSparks;
	GameStepManager gm;
	CleanupAnimal animal;
	CleanupAnimalPoint animalPoint;
	
	void StartStep () {
		roomItems = new List<CleanupRoomItem>(UnityObjectHelper.FindObjectsByTypeAsList<CleanupRoomItem>());
		roomItems.ForEach(item => {
            item.AddEventListener(gameObject);
        });

        areaSparks = GetComponentInChildren<AreaSparks>();
        areaSparks.AddEventListener(gameObject);

		gm = UnityObjectHelper.FindObjectByType<GameStepManager>();
	}

	void PrepareStep() {
		animal = FindAndPrepareHouseAnimal();
		animal.AddEventListener(gameObject);
		animalPoint = GetComponentInChildren<CleanupAnimalPoint>();
		animalPoint.AttachAnimal(animal);
	}

	/// <summary>
	/// Facing a point with the animal's own x and y and the camera's z turns it straight along the
	/// z axis, with no tilt toward the camera's x or y.
	/// </summary>
	private void RotateAnimalTowardsCamera(HouseAnimal animal) {
		Vector3 cameraPos = GetComponent<GameStepInfo>().camera.transform.position;
		cameraPos = Vector3Helper.ModifyZ(animal.transform.position, cameraPos.z);
		Vector3 direction = (cameraPos - animal.transform.position).normalized;
		animal.transform.forward = direction;
	}
	
	private void ScaleAnimal(HouseAnimal animal) {
		if (animal.animalType.Equals(AnimalType.Elephant) || animal.animalType.Equals(AnimalType.ElephantFemale)) {
			animal.transform.localScale = 1.3f * Vector3.one;
		} else {
			animal.transform.localScale = 1.5f * Vector3.one;
		}
	}
	
	private CleanupAnimal FindAndPrepareHouseAnimal() {
		HouseAnimal houseAnimal = UnityObjectHelper.FindObjectByType<HouseAnimal>();
		ScaleAnimal(houseAnimal);
		RotateAnimalTowardsCamera(houseAnimal);
		// The CleanupAnimal sits on the HouseAnimal's own object, which its Start finds because
		// GetComponentInChildren also searches that object.
		houseAnimal.gameObject.AddComponent<CleanupAnimal>();
		return houseAnimal.GetComponent<CleanupAnimal>();
	}
		
    void CompleteStep() {
        gm.StepComplete();
        Debug.Log("Step Completed");
    }

	void IsCompleted() {
		bool finished = true;
		for (int i = 0; i < roomItems.Count; i++) {
			if (!roomItems[i].IsStored()) {
				finished = false;
				break;
			}
		}
		if (finished) {
			animal.GetComponent<CleanupAnimal>().ShowHappy();
			areaSparks.StartSparks();
		}
	}

	void OnStopSparks(AreaSparks areaSparks) {
		CompleteStep();
	}
}
