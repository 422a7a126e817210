/*
 * Runs the tooth-brushing step as a chain of timed calls and handlers. PrepareStep builds the
 * animal: it scales and turns it, instantiates the brushing area and mouth water that match its
 * type at its mouth, and adds a TeethAnimal. It then wires this object to the hand, brush, glass,
 * brushing area and sparks. From there each stage triggers the next. The step animates in, the
 * mouth opens, and the hand brings the brush. Finished brushing moves the brush out and drops the
 * glass. An empty glass starts the gargle, its end starts the sparks and a happy pose, and stopped
 * sparks complete the step.
 */
using System.Collections.Generic;
using UnityEngine;

public class Game2Step1 : DispatchingMonoBehaviour {

	/// <summary>
	/// Lookup tables searched by animal type. Each type this step can meet needs one entry in each
	/// list, or List.Find yields null and instantiation fails.
	/// </summary>
	public List<TeethBrushingArea> brushingAreaPrefabs = new List<TeethBrushingArea>();
	public List<TeethMouthWater> mouthWaterPrefabs = new List<TeethMouthWater>();
	private GameStepManager stepManager;
	private HouseAnimalAnimationsHolder animationsHolder;
	private PandaHand pandaHand;
	private TeethToothBrush toothBrush;
	private Transform toothBrushMoveOutPoint;
	private TeethBrushingArea brushingArea;
	private TeethGlass glass;
	private AreaSparks areaSparks;
	private TeethAnimalPoint animalPoint;
	private TeethAnimal animal;

    void PrepareStep() {
		List<TeethBackSinkSprite> sprites = new List<TeethBackSinkSprite>(GetComponentsInChildren<TeethBackSinkSprite>());
		sprites.ForEach(delegate(TeethBackSinkSprite sprite) {
			// Registers each sink sprite as a listener of this step. This has to happen before the
			// OnAnimalAttached dispatch further down, or the sprites would miss it.
			AddEventListener(sprite.gameObject);
		});
		
		// Holds the step's animation at its first frame until StartStep plays it from there.
		AnimationHelper.SetToPercentage(animation, 0);
		stepManager = UnityObjectHelper.FindObjectByType<GameStepManager>();
		animationsHolder = UnityObjectHelper.FindObjectByType<HouseAnimalAnimationsHolder>();
		
		animal = FindAndPrepareHouseAnimal();
		animal.AddEventListener(this.gameObject);
		
		animalPoint = GetComponentInChildren<TeethAnimalPoint>();
		animalPoint.AttachAnimal(animal);
		
		DispatchMessage("OnAnimalAttached", animal);

		pandaHand = GetComponentInChildren<PandaHand>();
		pandaHand.AddEventListener(this.gameObject);
		
		toothBrush = GetComponentInChildren<TeethToothBrush>();
		toothBrush.AddEventListener(this.gameObject);
		toothBrushMoveOutPoint = transform.FindChild("ToothBrushMoveOutPoint");
		
		glass = GetComponentInChildren<TeethGlass>();
		glass.AddEventListener(this.gameObject);
	    
		areaSparks = transform.FindChild("FinalSparks").GetComponent<AreaSparks>();
		areaSparks.AddEventListener(this.gameObject);
    }

    void StartStep() {
		AnimateInStep();
    }
	
	void RotateAnimalTowardsCamera (HouseAnimal animal) {
		// Transform.Rotate is relative, so this turns the animal 180 degrees from whatever
		// rotation it already has rather than setting an absolute facing.
		animal.transform.Rotate(new Vector3(0, 180, 0));
	}
	
	private TeethAnimal FindAndPrepareHouseAnimal () {
		HouseAnimal animal = UnityObjectHelper.FindObjectByType<HouseAnimal>();
		animal.transform.localScale = GetAnimalScale(animal.animalType) * Vector3.one;
		RotateAnimalTowardsCamera(animal);
		List<AnimationClip> animationClips = animationsHolder.GetAnimationsForAnimal(animal.animalType);
		animal.AddAnimationClips(animationClips);
		
		// The mouth parts are created and parented before TeethAnimal is added. TeethAnimal's
		// Start runs later and finds the brushing area and mouth water among the animal's
		// children.
		TeethMouthWater mouthWater = InstantiateMouthWater(animal.animalType);
		
		TeethBrushingArea brushingArea = InstantiateBrushingArea(animal.animalType);
		this.brushingArea = brushingArea;
		this.brushingArea.AddEventListener(this.gameObject);
		
		AttachAnimalAdditionalParts(animal, brushingArea, mouthWater);
		
		animal.gameObject.AddComponent<TeethAnimal>();
		
		return animal.GetComponent<TeethAnimal>();
	}
	
	/// <summary>
	/// Every type gets 3 except Elephant and ElephantFemale, which get 2.3; for an elephant the
	/// animal ends up at (2.3, 2.3, 2.3).
	/// </summary>
	private float GetAnimalScale (AnimalType animalType) {
		float animalScale = 3;
		
		switch (animalType) {
			case AnimalType.Elephant:
			case AnimalType.ElephantFemale:
				animalScale = 2.3f;
				break;
		}
	
		return animalScale;
	}

	private void AttachAnimalAdditionalParts (HouseAnimal animal, TeethBrushingArea brushingArea, TeethMouthWater mouthWater) {
		Transform animalMouthTransform = animal.GetMouth();
		
		Transform brushingAreaTransform = brushingArea.transform;
		// The world position is set first and the parent second, so each part keeps sitting at the
		// mouth and then moves along with it.
		brushingAreaTransform.position = animalMouthTransform.position;
		brushingAreaTransform.parent = animalMouthTransform;
		
		Transform mouthWaterTransform = mouthWater.transform;
		mouthWaterTransform.position = animalMouthTransform.position;
		mouthWaterTransform.parent = animalMouthTransform;
	}

	private TeethBrushingArea InstantiateBrushingArea (AnimalType animalType) {
		TeethBrushingArea brushingAreaPrefab = brushingAreaPrefabs.Find(delegate(TeethBrushingArea area) {
			return area.animalType == animalType;
		});
		GameObject brushingAreaGO = (GameObject) Instantiate(brushingAreaPrefab.gameObject); 
		return brushingAreaGO.GetComponent<TeethBrushingArea>();
	}
	
	private TeethMouthWater InstantiateMouthWater (AnimalType animalType) {
		TeethMouthWater mouthWaterPrefab = mouthWaterPrefabs.Find(delegate(TeethMouthWater water) {
			return water.animalType == animalType;
		});
		GameObject mouthWaterGO = (GameObject) Instantiate(mouthWaterPrefab.gameObject); 
		return mouthWaterGO.GetComponent<TeethMouthWater>();
	}

	private void AnimateInStep () {
		AnimationHelper.SetToPercentageAndPlay(animation, 0f);
	}
	
	/// <summary>
	/// Opens the mouth at once and brings the brush one second later, giving the mouth animation
	/// time to play.
	/// </summary>
	private void OnStepAnimatedIn () {
		animal.ShowOpenMouth();
		Invoke("BringToothBrush", 1);
	}
	
	private void BringToothBrush () {
		brushingArea.StartBrushing();
		
		// The hand presents the brush at a small fixed offset; OnToothBrushTaken then fires once
		// the brush is picked up.
		pandaHand.Show(toothBrush.gameObject, new Vector3(-0.1f, 0.18f, 0));
	}

	void OnToothBrushTaken (TeethToothBrush toothBrush) {
		pandaHand.Take();
		AttachAndRotateToothBrush();
	}

	void AttachAndRotateToothBrush () {
		// Re-parenting to the step detaches the brush from the hand. The 0.2 second tween then
		// brings its rotation to zero so it is upright for brushing.
		toothBrush.transform.parent = transform;
		
		iTweenParams tweenParams = new iTweenParams();
		tweenParams.rotation = Vector3.zero;
		tweenParams.time = 0.2f;
	
		iTween.RotateTo(toothBrush.gameObject, tweenParams.ToHash());
	}

	void OnBrushingCompleted (TeethBrushingArea brushingArea) {
		RemoveToothBrush();
	}

	void RemoveToothBrush () {
		toothBrush.DisableBrush();
	
		iTweenParams tweenParams = new iTweenParams();
		tweenParams.position = toothBrushMoveOutPoint.position;
		tweenParams.time = 1;
		// DropGlass is called on this object only after the one-second move to the out point ends,
		// so the glass never appears while the brush is still leaving.
		tweenParams.onComplete = "DropGlass";
		tweenParams.onCompleteTarget = this.gameObject;
	
		iTween.MoveTo(toothBrush.gameObject, tweenParams.ToHash());
	}

	void DropGlass () {
		glass.EnableGlass();
	}

	void OnGlassEmpty (TeethGlass glass) {
		animal.ShowGargle();
	}
	
	void OnAnimalGargleCompleted(TeethAnimal animal) {
		// Sparks start now and the happy pose 0.25 seconds later; the step ends in OnStopSparks,
		// not here.
		Invoke("ShowAnimalHappy", 0.25f);
		areaSparks.StartSparks();
	}
	
	void ShowAnimalHappy () {
		animal.ShowHappyOnce();
	}
	
	void OnStopSparks (AreaSparks areaSparks) {
		stepManager.StepComplete();
	}
}
