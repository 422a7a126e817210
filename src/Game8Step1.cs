/*
 * Runs one step of a washing game as a chain of SendMessage callbacks: the animal arrives, the
 * camera turns, the drawer opens, utensils are dragged into slots, the camera turns again, the
 * drawer closes, the power button is pressed, the machine shakes and sparks show. Update only
 * polls during the Dragging state, and moves on once the utensils parent has no children left.
 * PrepareStep must run before StartStep, because the animal reports back at once and that callback
 * uses the camera rotator PrepareStep creates. EndStep removes that rotator and reports completion
 * to the GameStepManager.
 */
using UnityEngine;

public class Game8Step1 : MonoBehaviour
{
	public WashingMachineDrawer drawer;
	public WashingMachineDraggingUtencils draggingUtencils;
	public WashingMachinePowerButton powerButton;
	public WashingMachineMachine washingMachine;
	public WashingMachineAnimal animal;
	
	public GameObject utencilsParent;
	
	public Transform cameraTargetTransform0;
	public Transform cameraTargetTransform1;
	
	public AreaSparks sparks;
	
	public LightProbes lightProbes;
	public Texture2D lightmapFar;
	public Texture2D lightmapNear;
	
	private WashingMachineRotateCamera rotateCamera;
	
	private WashingMachineGameState gameState;

	private void StartStep()
	{
		// WashingMachineAnimal.StartMovingIn sends AnimalMovedIn back immediately, so rotateCamera
		// must already exist when this runs.
		animal.StartMovingIn(this.gameObject, "AnimalMovedIn");
	}
	
	private void PrepareStep()
	{
		// Update polls from this point on; if the utensils parent already has no children, the
		// first Update treats dragging as finished.
		gameState = WashingMachineGameState.Dragging;
		rotateCamera = Camera.mainCamera.gameObject.AddComponent<WashingMachineRotateCamera>();
		
		sparks.AddEventListener(this.gameObject);
		
		// apply lightmap info
		LightmapSettings.lightProbes = lightProbes;
		// A single entry holding both textures replaces every lightmap the scene had.
		LightmapData[] lightmaps = new LightmapData[1];
		lightmaps[0] = new LightmapData();
		lightmaps[0].lightmapFar = lightmapFar;
		lightmaps[0].lightmapNear = lightmapNear;
		LightmapSettings.lightmaps = lightmaps;
	}
	
	// Update is called once per frame
	void Update ()
	{
		switch(gameState)
		{
		case WashingMachineGameState.Dragging:
			Dragging();	
			break;
			
		default:
			break;
		}
	}
	
	private void Dragging()
	{
		if (IsDraggingFinished())
		{
			// Leaving the Dragging state before the Invoke stops Update from scheduling the
			// rotation again on every later frame.
			gameState = WashingMachineGameState.CameraMoving;
			Invoke("RotateCameraAfterFinishDragging", 1);
		}
	}
	
	private void RotateCameraAfterAnimalMovedIn()
	{
		rotateCamera.StartRotate(cameraTargetTransform0, 1, this.gameObject, "OnCameraMovingCompleteAfterAnimalMovedIn");
	}
	
	private void RotateCameraAfterFinishDragging()
	{
		rotateCamera.StartRotate(cameraTargetTransform1, 0.5f, this.gameObject, "OnCameraMovingCompleteAfterDraggingUtencils");
	}
	
	private void AnimalMovedIn()
	{
		RotateCameraAfterAnimalMovedIn();
		draggingUtencils.ApplyEventListener();
	}
	
	private void OnCameraMovingCompleteAfterAnimalMovedIn()
	{
		drawer.StartPushDrawer(true, this.gameObject, "OnOpenDoorComplete");
	}
	
	private void OnCameraMovingCompleteAfterDraggingUtencils()
	{
		gameState = WashingMachineGameState.CloseWashingMachine;
		drawer.StartPushDrawer(false, this.gameObject, "OnCloseDoorComplete");
		// The collider is reshaped after the close push is armed; WashingMachineDrawer sets its
		// height to 1 and its center y to 0.18.
		drawer.AjustDoorCollider();
	}

	private void OnOpenDoorComplete()
	{
		draggingUtencils.StartDragging();
	}
	
	private void OnCloseDoorComplete()
	{
		powerButton.StartPressPowerButton(this.gameObject, "OnPowerButtonPressingComplete");
	}
	
	private void OnPowerButtonPressingComplete()
	{
		gameState = WashingMachineGameState.End;
		washingMachine.StartShaking(this.gameObject, "OnMachineShakingComplete");
		
		// Sparks start 3 seconds after the press, apart from the 7-second shake that
		// WashingMachineMachine runs.
		Invoke("ShowSparks", 3);
	}
	
	private void OnMachineShakingComplete()
	{
	}
	
	private void ShowSparks()
	{
		sparks.StartSparks();
	}
	
	private void OnStopSparks()
	{
		// A zero-delay Invoke runs EndStep later instead of inside the sparks callback.
		Invoke("EndStep", 0);
	}
	
	private bool IsDraggingFinished()
	{
		// Placing a utensil reparents it under a slot, so a count of 0 means no utensil is left
		// under this parent.
		return utencilsParent.transform.childCount == 0;
	}
	
	private void EndStep()
	{
		Object.Destroy(Camera.mainCamera.GetComponent<WashingMachineRotateCamera>());
		UnityObjectHelper.FindObjectByType<GameStepManager>().StepComplete();
	}
}
