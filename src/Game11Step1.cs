/*
 * Runs a mopping step. PrepareStep spawns dirtAmount dirt objects under this object, turns the
 * house animal into a drag-driven rigidbody attached to the mopping point, and subscribes to the
 * animal and dirt. StartStep subscribes to the stain and the area sparks. Update polls for both
 * the stain and enough dirt being cleared; then it disables the animal's collider and the touch
 * point, stops dragging, plays the waving animation and starts the sparks. The sparks' stop event
 * finally reports completion to the step manager. Both setup methods must have run before that
 * check succeeds, because it uses areaSparks and animal.
 */
using System.Collections.Generic;
using UnityEngine;

public class Game11Step1 : DispatchingMonoBehaviour
{
	
	/// <summary>
	/// Static and shared by every instance; each dirt destroy adds 100 / dirtAmount percent toward
	/// the 80% goal.
	/// </summary>
	public static int dirtAmount = 10;
	public GameObject dirtPrefab;
	private float percentageDirtDone;
	private GameStepManager gm;
	
	private MoppingAnimalScript animal;
	private AreaSparks areaSparks;
	
	private HouseAnimalAnimationsHolder animationsHolder;
	
	private bool clearedStain;
	private bool clearedDirt;
	private bool stepComplete;
	private MoppingAnimalPoint animalPoint;
	
	private void StartStep()
	{
		gm = UnityObjectHelper.FindObjectByType<GameStepManager>();
		
		var stain = GetComponentInChildren<MoppingStainScript>();
		stain.AddEventListener(gameObject);
		
		areaSparks = GetComponentInChildren<AreaSparks>();
		areaSparks.AddEventListener(gameObject);
		
	}
	
	
	
	
	
	private void PrepareStep()
	{
		animationsHolder = UnityObjectHelper.FindObjectByType<HouseAnimalAnimationsHolder>();
		
		animal = FindAndPrepareHouseAnimal();
		animal.AddEventListener(gameObject);
		animalPoint = GetComponentInChildren<MoppingAnimalPoint>();
		animalPoint.AttachAnimal(animal);
		
		SpawnDirt();
		
		// Subscribes to the dirt only after spawning, so the new dirt objects are among those
		// found and their OnDirtDestroy messages reach this step.
		var dirts = new List<DirtScript>(UnityObjectHelper.FindObjectsByTypeAsList<DirtScript>());
		
		dirts.ForEach((dirt) =>
		              {
			dirt.AddEventListener(gameObject);
		});
	}
	
	private void CompleteStep()
	{
		gm.StepComplete();
		Debug.Log("Step Completed");
	}
	
	
	
	public void Update()
	{
		if (!stepComplete)
		{
			ClearedStage();
		}
	}
	
	private void RotateAnimalTowardsCamera(HouseAnimal animal)
	{
		var cameraPos = GetComponent<GameStepInfo>().camera.transform.position;
		cameraPos = Vector3Helper.ModifyZ(animal.transform.position, cameraPos.z);
		var directionToBeFacing = (cameraPos - animal.transform.position).normalized;
		animal.transform.forward = directionToBeFacing;
	}
	
	
	private MoppingAnimalScript FindAndPrepareHouseAnimal()
	{
		var animal = UnityObjectHelper.FindObjectByType<HouseAnimal>();
		animal.transform.localScale = 1f * Vector3.one;
		animal.GetEyes().LockEyes();
		RotateAnimalTowardsCamera(animal);
		var animations = animationsHolder.GetAnimationsForAnimal(animal.animalType);
		animal.AddAnimationClips(animations);
		animal.gameObject.AddComponent<MoppingAnimalScript>();
		animal.gameObject.AddComponent<UnityInputDetectorBehaviour>();
		
		InitTouchPoint(animal);
		
		SetPhysicDrag(animal);
		
		SetRigidBody(animal);
		
		
		// Returns the MoppingAnimalScript that was added to the animal a few lines above.
		return animal.GetComponent<MoppingAnimalScript>();
	}
	
	private void InitTouchPoint(HouseAnimal animal)
	{
		var touchPoint = GameObject.Find("TouchPoint").transform;
		if (touchPoint != null)
		{
			touchPoint.transform.parent = animal.transform;
			touchPoint.transform.localPosition = Vector3.zero;
			touchPoint.GetComponent<UnityInputDetectorBehaviour>().addExternalListener(animal.gameObject);
		}
	}
	
	private void SetRigidBody(HouseAnimal animal)
	{
		animal.gameObject.AddComponent<Rigidbody>();
		animal.rigidbody.useGravity = false;
		// Frozen rotation and Z keep the dragged animal moving only in the X-Y plane, and the drag
		// of 8 damps its motion once the push ends.
		animal.rigidbody.constraints = (RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ);
		animal.rigidbody.mass = 100;
		animal.rigidbody.drag = 8;
		animal.rigidbody.angularDrag = 0f;
	}
	
	private void SetPhysicDrag(HouseAnimal animal)
	{
		animal.gameObject.AddComponent<PhysicDrag>();
		animal.GetComponent<PhysicDrag>().maxPower = 1f;
	}

	private void SpawnDirt()
	{
		for (int i = 0; i < dirtAmount; i++)
		{
			var dirt = (GameObject)Instantiate(dirtPrefab);
			dirt.transform.parent = transform;
		}
	}
	
	
	
	
	
	private void OnDirtDestroy()
	{
		// With dirtAmount 10, each destroy adds 10, so the eighth destroy reaches 80 and sets
		// clearedDirt. With 3, each destroy adds 33.3, and only the third passes 80.
		float percentage = 100f / dirtAmount;
		percentageDirtDone += percentage;
		
		if (percentageDirtDone >= 80f)
		{
			clearedDirt = true;

			var dirts = new List<DirtScript>(UnityObjectHelper.FindObjectsByTypeAsList<DirtScript>());

			dirts.ForEach((dirt) =>
			              {
				dirt.StartFadeAnimation();
			});
		}
	}
	
	private void OnStainDestroy()
	{
		clearedStain = true;
	}
	
	/// <summary>
	/// Called every Update until both flags are set; setting stepComplete then stops the polling,
	/// so the finishing actions run once.
	/// </summary>
	private bool ClearedStage()
	{
		bool clearedStage = false;
		
		if (clearedDirt && clearedStain)
		{
			clearedStage = true;
			areaSparks.StartSparks();
			animal.GetComponent<CapsuleCollider>().enabled = false;
			GameObject.Find("TouchPoint").collider.enabled = false;
			animal.GetComponent<PhysicDrag>().StopDragging();
			animal.GetComponent<HouseAnimal>().PlayAnimation("mop_waving_in");
			stepComplete = true;
		}
		
		return clearedStage;
	}
	
	/// <summary>
	/// Completion waits until the sparks report that they have stopped, not for the moment the area
	/// is cleared.
	/// </summary>
	private void OnStopSparks(AreaSparks areaSparks)
	{
		CompleteStep();
	}
}
