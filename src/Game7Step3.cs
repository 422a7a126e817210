/*
 * Clothes-hanging step. StartStep shows the line and begins hanging, and Update polls the line
 * while in the Hanging state. When the line is full but clothes remain, hanging stops, the line
 * moves after 1 s, and hanging resumes when the move ends. When all clothes hang, the rope
 * disappears after 1 s, then sparks and a happy animation play, and the step completes 0.5 s after
 * the sparks stop.
 */
using UnityEngine;

public class Game7Step3 : MonoBehaviour {
	public Transform animalParent;
	public AreaSparks areaSparks;
	public LaundryClothesLine line;
	public LaundryHangingClothes hangingClothes;
	
	private LaundryStep3State state;

	private void PrepareStep() {
		// Subscribing here lets OnStopSparks receive the end of the sparks.
		areaSparks.AddEventListener(gameObject);

		var localOffset = animalParent.localPosition;
		animalParent.parent = transform;
		animalParent.localPosition = localOffset;
	}
	
	private void StartStep() {
		state = LaundryStep3State.Hanging;
		line.Appear();
		hangingClothes.StartHanging();
	}
	
	private void Update() {
		switch(state) {
		case LaundryStep3State.Hanging:
			Hanging();
			break;
		case LaundryStep3State.MovingLine:
			break;
		case LaundryStep3State.End:
			break;
		}
	}

	private void Hanging() {
		// Checked before CanHangClothes, so a full line holding every cloth ends the step instead
		// of moving.
		if(line.AllClothesHanged()) {
			state = LaundryStep3State.End;
			Invoke("RopeDisappear", 1f);
		} else if(!line.CanHangClothes()) {
			hangingClothes.StopHanging();
			Invoke("MoveLine", 1f);
			// Leaving Hanging keeps later frames from scheduling the move again.
			state = LaundryStep3State.MovingLine;
		}
	}

	private void MoveLine() {
		line.StartMove(gameObject, "OnMoveLineCompleted");
	}

	private void RopeDisappear() {
		line.Disappear(gameObject, "OnRopeDisappeared");
	}

	private void StartSparks() {
		HouseAnimal animal = UnityObjectHelper.FindObjectByType<HouseAnimal>();
		animal.CrossFadeAnimation("HappyOnce");
		areaSparks.StartSparks();
	}

	private void OnMoveLineCompleted() {
		state = LaundryStep3State.Hanging;
		hangingClothes.StartHanging();
	}

	private void OnRopeDisappeared() {
		Invoke("StartSparks", 0.1f);
	}
	
	private void OnStopSparks() {
		Invoke("StepComplete", 0.5f);
	}

	private void StepComplete() {
		UnityObjectHelper.FindObjectByType<GameStepManager>().StepComplete();
	}
}
