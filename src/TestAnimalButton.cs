/*
 * Test-menu button that cycles the animal used when minigames are force-started. The choice lives
 * in a static field so it outlives scene loads. Every change is dispatched as OnTestAnimalSelected
 * to the minigame test buttons registered in Start. Each toggle animates the old icon out to an
 * end marker while the new one pops in at the start marker.
 */
using UnityEngine;
using System.Collections.Generic;

	public class TestAnimalButton : DispatchingMonoBehaviour{
	
	/// <summary>
		/// Keep the test animal type between scenes
	/// </summary>
		private static AnimalType testAnimalType = AnimalType.Pig;
		
		public List<MinigameTestButton> minigameTestButtons = new List<MinigameTestButton>();
		
		
		
		private Vector3 animalIconStart;
		private Vector3 animalIconEnd;
		
		private List<TestAnimalIcon> animalIcons;
		
		private void Start() {
			animalIconStart = transform.FindChild("AnimalIconStart").localPosition;
			animalIconEnd = transform.FindChild("AnimalIconEnd").localPosition;
			
			
		animalIcons = new List<TestAnimalIcon> (GetComponentsInChildren<TestAnimalIcon>());
			
			// Only the selected animal's icon stays where it was placed; every other icon is
			// parked at the end marker.
			List<TestAnimalIcon> unusedIcons = animalIcons.FindAll(
				icon=>icon.animalType!=testAnimalType);
			
		unusedIcons.ForEach(
			icon=>{
				icon.transform.localPosition = animalIconEnd;
			});
			
		minigameTestButtons = UnityObjectHelper.FindObjectsByTypeAsList<MinigameTestButton> ();
		
		minigameTestButtons.ForEach(
			minigameButton=>{
				AddEventListener(minigameButton.gameObject);
			});
			
			// Pushes the remembered selection to the buttons on load, so they do not keep their
			// inspector value.
			DispatchMessage("OnTestAnimalSelected",testAnimalType);
			
		}
		public void OnTouchAndRelease(UnityInputDetectorTouch touch) {
			ToggleAnimal();
			
		}
		
		private void ToggleAnimal() {
			AnimalType newAnimalType = GetNextAnimalType(testAnimalType);
			
			MoveAnimalIconToEnd(testAnimalType);
			MoveAnimalIcontToStart(newAnimalType);
			
			testAnimalType = newAnimalType;
			
			DispatchMessage("OnTestAnimalSelected",testAnimalType);
			
		}
		
		private AnimalType GetNextAnimalType(AnimalType animalType) {
			
			List<AnimalType> animalTypes = new List<AnimalType> ((AnimalType[])System.Enum.GetValues(typeof(AnimalType)));
			animalTypes.Remove(AnimalType.None);
			// An animal type that is not in the list gives -1, which the increment below turns
			// into index 0.
			int animalTypeIndex = animalTypes.FindIndex(animal=>animal==animalType);
			
			animalTypeIndex++;
			// Wraps after the last type: with three types besides None, index 2 becomes 3, and 3 %
			// 3 gives 0.
			animalTypeIndex%=animalTypes.Count;
			
			return animalTypes[animalTypeIndex];
		}
		
		private void MoveAnimalIconToEnd(AnimalType animalType) {
			
			TestAnimalIcon testAnimalIcon = animalIcons.Find(icon=>icon.animalType==animalType);
			
			// Cancels tweens still running from an earlier toggle so they do not fight the new
			// ones.
			iTween.Stop(testAnimalIcon.gameObject);
			
			
			// Offsets the outgoing icon one unit along z so it separates in depth from the
			// incoming icon at the start marker.
			testAnimalIcon.transform.localPosition += Vector3.forward;
			
			MoveToEnd(testAnimalIcon.gameObject);
			ScaleDown(testAnimalIcon.gameObject);
			RotateAround(testAnimalIcon.gameObject);
		}
		
		private void MoveAnimalIcontToStart(AnimalType animalType) {
			
			TestAnimalIcon testAnimalIcon = animalIcons.Find(icon=>icon.animalType==animalType);
			
			iTween.Stop(testAnimalIcon.gameObject);
			
			testAnimalIcon.transform.localPosition = animalIconStart;
			// The icon starts at zero scale with no rotation, so ScaleUp grows it from nothing and
			// undoes what the exit tweens left behind.
			testAnimalIcon.transform.localScale = Vector3.zero;
			testAnimalIcon.transform.localRotation = Quaternion.Euler(Vector3.zero);
			
			ScaleUp(testAnimalIcon.gameObject);
		}
		
		private void MoveToEnd(GameObject objectToMove) {
			iTweenParams tweenParams = new iTweenParams();
			tweenParams.position = animalIconEnd;
			tweenParams.time = 1f;
			tweenParams.isLocal = true;
			tweenParams.easeType = iTween.EaseType.easeInQuad;
			
			iTween.MoveTo(objectToMove,tweenParams.ToHash());
			
		}
		
		private  void ScaleUp(GameObject objectToScale) {

			iTweenParams tweenParams = new iTweenParams();
			tweenParams.scale = Vector3.one*.5f;
			tweenParams.time = .5f;
			tweenParams.isLocal = true;
			tweenParams.easeType = iTween.EaseType.easeOutBack;
			
			iTween.ScaleTo(objectToScale,tweenParams.ToHash());
		}
		
		private void ScaleDown(GameObject objectToScale) {
			iTweenParams tweenParams = new iTweenParams();
			tweenParams.scale = Vector3.zero;
			tweenParams.time = 1f;
			tweenParams.isLocal = true;
			tweenParams.easeType = iTween.EaseType.easeInQuad;
			
			iTween.ScaleTo(objectToScale,tweenParams.ToHash());
		}
		
		private  void RotateAround(GameObject objectToRotate) {
			iTweenParams tweenParams = new iTweenParams();
			// The icon turns half a revolution around z while it shrinks and moves away.
			tweenParams.rotation = 180f*Vector3.forward;
			tweenParams.time = 1f;
			tweenParams.isLocal = true;
			tweenParams.easeType = iTween.EaseType.easeInQuad;
			
			iTween.RotateTo(objectToRotate,tweenParams.ToHash());
		}
	}
