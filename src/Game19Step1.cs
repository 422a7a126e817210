/*
 * Drives the bathing step. PrepareStep prepares the animal and its bubble prefab, and StartStep
 * wires the button, sparks and shower. The soap and shower move bubbles between clearedBubbles and
 * notClearedBubbles, and LateUpdate reads those shares: half soaped brings the shower in, then
 * nine tenths washed shows the happy pose and the button. Pressing the button starts the sparks,
 * and their end completes the step.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SGEngine;

public class Game19Step1 : DispatchingMonoBehaviour {
	public List<BathCommonBubbleScript> BubblePrefabs;
	
	private List<BathBubbleScript> bubbles;
	private CompleteButton nextButton;
	private GameStepManager stepManager;
	private BathAnimalScript animal;
	private BathAnimalPoint animalPoint;
	private HouseAnimalAnimationsHolder animationsHolder;
	private ParticleSystem flyingbubbles;
	private bool soaped;
	private AreaSparks areaSparks;
	
	public List<BathBubbleScript> clearedBubbles;
	public List<BathBubbleScript> notClearedBubbles = new List<BathBubbleScript>();
	
	private void StartStep() {
		stepManager = UnityObjectHelper.FindObjectByType<GameStepManager>();
		// Every bubble starts in the cleared list because bubbles begin hidden at zero scale.
		clearedBubbles = new List<BathBubbleScript>(UnityObjectHelper.FindObjectsByTypeAsList<BathBubbleScript>());
		nextButton = UnityObjectHelper.FindObjectByType<CompleteButton>();
		if(nextButton != null) {
			nextButton.AddEventListener(gameObject);
		}
		areaSparks = GetComponentInChildren<AreaSparks>();
		areaSparks.AddEventListener(gameObject);
		AddEventListener(UnityObjectHelper.FindObjectByType<BathShowerScript>().gameObject);
		Transform bubbles = GameObject.Find("Bubbles").transform;
		// This uses the animal set in PrepareStep, so PrepareStep must run first. The Bubbles
		// effect is parented to the animal's mouth with its local transform reset.
		bubbles.parent = animal.GetComponent<HouseAnimal>().GetMouth();
		bubbles.localScale = Vector3.one;
		bubbles.localPosition = Vector3.zero;
		bubbles.localRotation = Quaternion.identity;
		flyingbubbles = GameObject.Find("Bubbles").GetComponentInChildren<ParticleSystem>();
		animal.ShowSit();
	}
	
	private void PrepareStep() {
		animationsHolder = UnityObjectHelper.FindObjectByType<HouseAnimalAnimationsHolder>();
		animal = FindAndPrepareHouseAnimal();
		animal.AddEventListener(gameObject);
		animalPoint = GetComponentInChildren<BathAnimalPoint>();
		animalPoint.AttachAnimal(animal);
	}
	
	private void LoadBubbles(AnimalType type) {
		// Picks the first prefab whose animalType matches, so a prefab must exist for each animal
		// type that can appear.
		BathCommonBubbleScript bubblePrefab = BubblePrefabs.Find((BathCommonBubbleScript bubble) => {
			return bubble.animalType == type;
		});
		GameObject clone = (UnityEngine.GameObject)GameObject.Instantiate(bubblePrefab.gameObject);
		clone.transform.parent = this.transform;
	}
	
	private void ScaleAnimal(HouseAnimal animal) {
		if(animal.animalType.Equals(AnimalType.Elephant) || animal.animalType.Equals(AnimalType.ElephantFemale)) {
			animal.transform.localScale = 1.3f * Vector3.one;	
		} else {
			animal.transform.localScale = 1.5f * Vector3.one;
		}
	}
	
	private void RotateAnimalTowardsCamera(HouseAnimal animal) {
		Vector3 cameraPos = GetComponent<GameStepInfo>().camera.transform.position;
		// Only the camera's z is kept, so the direction is purely along z and the animal turns
		// without tilting. For example, an animal at (1,0,5) with the camera at z -10 gets dir
		// (0,0,-1).
		cameraPos = Vector3Helper.ModifyZ(animal.transform.position, cameraPos.z);
		Vector3 dir = (cameraPos - animal.transform.position).normalized;
		animal.transform.forward = dir;
	}
	
	private BathAnimalScript FindAndPrepareHouseAnimal() {
		HouseAnimal houseAnimal = UnityObjectHelper.FindObjectByType<HouseAnimal>();
		LoadBubbles(houseAnimal.animalType);
		ScaleAnimal(houseAnimal);
		houseAnimal.ShowBodyNaked();
		RotateAnimalTowardsCamera(houseAnimal);
		List<AnimationClip> animations = animationsHolder.GetAnimationsForAnimal(houseAnimal.animalType);
		houseAnimal.AddAnimationClips(animations);
		houseAnimal.gameObject.AddComponent<BathAnimalScript>();
		return houseAnimal.GetComponent<BathAnimalScript>();
	}
	
	private void CompleteStep() {
		stepManager.StepComplete();
		Debug.Log("Step Completed");
	}
	
	private void LateUpdate() {
		// Soaped runs every frame because it also starts and stops the flying-bubble particles.
		// While soaping stays at or above half, MoveToScene is sent every frame.
		if(Soaped()) {
			DispatchMessage("MoveToScene", null);
			soaped = true;
		} 
		// Clearing soaped after a wash makes the happy pose and button fire once, until soaping
		// reaches half again.
		if(soaped && Washed()) {
			animal.ShowSitHappy();
			if(nextButton != null) {
				nextButton.ShowButton();
			}
			soaped = false;
		}
	}
	
	private bool Soaped() {
		bool soaped = false;
		float bubblesNotClearedCount = notClearedBubbles.Count;
		// Fraction still soapy, e.g. 6 of 20 gives 0.3: particles play from 0.2 and soaping counts
		// as done at 0.5. With no bubbles this is 0/0, which gives NaN, and every comparison is false.
		float notClearedBubblesPercent = bubblesNotClearedCount / (notClearedBubbles.Count + clearedBubbles.Count + 0f);
		if(notClearedBubblesPercent >= 0.2f && !flyingbubbles.isPlaying) {
			flyingbubbles.Play();
		}
		if(notClearedBubblesPercent < 0.2f && flyingbubbles.isPlaying) {
			flyingbubbles.Stop();
		}
		if(notClearedBubblesPercent >= 0.5) {
			soaped = true;
		}
		return soaped;
	}
	
	private bool Washed() {
		bool washed = false;
		float bubblesClearedCount = clearedBubbles.Count;
		// For example, 18 cleared out of 20 gives 0.9, which counts as washed. The remaining soapy
		// bubbles are then shrunk and moved to cleared, leaving the not-cleared list empty.
		float clearedBubblesPercent = bubblesClearedCount / (notClearedBubbles.Count + clearedBubbles.Count + 0f);
		if(clearedBubblesPercent >= 0.9f) {
			washed = true;
			foreach (BathBubbleScript bubble in notClearedBubbles) {
				clearedBubbles.Add(bubble);
				bubble.ScaleBubble(Vector3.zero);
			}
			notClearedBubbles = new List<BathBubbleScript>();
		}

		return washed;
	}
	
	private void OnCompleteButtonPressed() {
		areaSparks.StartSparks();
		animal.ShowSitHappy();
	}
	
	private void OnStopSparks(AreaSparks sparks) {
		CompleteStep();
	}
}
