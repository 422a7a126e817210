/*
 * Represents one minigame spot on a floor. It keeps a lock flag and, when shown, spawns the animal
 * that HouseAnimalManager assigns to its minigame type. The animal is attached to a
 * HouseAnimalPoint child when there is one, otherwise to this transform. It gets the component
 * named in animalComponentName and any configured hand items. Show, hide and camera events are
 * dispatched to the wired elements and the spawned animal. Start must run before showing, because
 * the prefab holder and animal point are only looked up there.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(HouseAnimalPrefabsHolder) )]
public class HouseFloorMinigame : DispatchingMonoBehaviour {
	public MinigameType minigameType;

	// Animal
	
	private HouseAnimalPrefabsHolder animalPrefabsHolder;
	/// <summary>
	/// This string is passed to AddComponent(string), so it must match a component class name, such
	/// as one of the HouseFloorMinigameAnimal variants.
	/// </summary>
	public string animalComponentName = "HouseFloorMinigameAnimal";
	
	// Minigame Element
	
	public List<HouseFloorMinigameElement> minigameElements = new List<HouseFloorMinigameElement>();
	
	// Items
	
	public HouseFloorMinigameItem minigameItemPrefabLeft;
	/// <summary>
	/// Either item prefab may be left empty; that hand then gets no item.
	/// </summary>
	public HouseFloorMinigameItem minigameItemPrefabRight;
	
	// Variables
	
	private bool isLocked;

	// Special
	
	private HouseAnimalPoint animalPoint;
	
	#region Event Actions
	
	private void Start(){
		animalPrefabsHolder = GetComponent<HouseAnimalPrefabsHolder>();
		animalPoint = GetComponentInChildren<HouseAnimalPoint>();
		PrepareMinigameElements();
	}
	
	/// <summary>
	/// The two-way wiring lets elements receive OnShowMinigame and OnHideMinigame, and lets this
	/// minigame receive messages from its elements.
	/// </summary>
	private void PrepareMinigameElements(){
		foreach( HouseFloorMinigameElement element in minigameElements ){
			AddEventListener( element.gameObject );
			element.AddEventListener( gameObject );
		}
	}
	
	public virtual void ShowMinigame( bool isRecentlyCompleted ){
		// A recently completed minigame is shown without spawning an animal. OnShowMinigame is
		// still dispatched, so the elements update.
		if( !isRecentlyCompleted ){
			ShowMinigameAnimal();
		}
		DispatchMessage("OnShowMinigame", this);
	}
	
	private void ShowMinigameAnimal(){
		AnimalType animalType = HouseAnimalManager.GetManager().GetAnimalTypeForMinigame( minigameType );
		// AnimalType.None means no animal is assigned to this minigame type, so nothing is
		// spawned.
		if( animalType != AnimalType.None ){
			HouseAnimal animal = animalPrefabsHolder.InstantiateAnimalByType( animalType );
			AttachAnimal( animal );
		}
	}

	public void HideMinigame(){
		RemoveAnimal();
		DispatchMessage("OnHideMinigame", this);
	}

	private void RemoveAnimal(){
		// The animal point removes its own attached animal. Otherwise only the first HouseAnimal
		// found among the children is destroyed.
		if( animalPoint != null ){
			animalPoint.DestroyAttachedAnimal();
		}
		else{
			HouseAnimal animal = GetComponentInChildren<HouseAnimal>();
			if( animal ){
				Destroy( animal.gameObject );
			}
		}
	}
	
	public void HideMinigameAsCompleted(){
		// Invoke calls the method by name after one second, so renaming
		// DispatchOnHideMinigameAsCompleted silently stops the event.
		Invoke( "DispatchOnHideMinigameAsCompleted", 1.0f );
	}
	
	private void DispatchOnHideMinigameAsCompleted(){
		DispatchMessage("OnHideMinigameAsCompleted", this);
	}
	
	public void LockMinigame(){
		ToggleLock(true);
	}

	public void UnlockMinigame(){
		ToggleLock(false);
	}

	private void ToggleLock( bool isLocked ){
		this.isLocked = isLocked;
	}
	
	public bool IsLocked(){
		return isLocked;
	}
	
	public void OnTouchAndRelease(UnityInputDetectorTouch touch){
		// Touches on a locked minigame are ignored. HouseFloor listens for OnFloorMinigameTouched
		// and forwards it.
		if( !isLocked ){
			DispatchMessage("OnFloorMinigameTouched", this);
		}
	}
	
	#endregion
	
	/* ************************************
	 * METHODS
	 **************************************/
	
	// Animal

	protected void AttachAnimal( HouseAnimal animal ){
		// The order matters. The animal is parented first. The named component is then added, and
		// its Awake looks up HouseAnimal at once. The animal is registered as a listener before
		// ShowMinigame dispatches OnShowMinigame, so that component receives it. The animal prefab
		// must carry a UnityInputDetectorBehaviour, or the GetComponent call returns null and
		// throws.
		if( animalPoint != null ){
			animalPoint.AttachAnimal( animal );
		}
		else{
			AttachAnimalDirectly( animal );
		}
		
		// Interactions
		animal.GetComponent<UnityInputDetectorBehaviour>().addExternalListener( gameObject );
		animal.gameObject.AddComponent( animalComponentName );
		
		// Events
		AddEventListener( animal.gameObject );
		
		// Items (Mainly for Elephant)
		AttachItemToAnimal( animal );
		
		// Update's shader
		DispatchMessage("OnSetShaderForLightProbes", null );
	}
	
	protected void AttachAnimalDirectly( HouseAnimal animal ){
		Transform animalTransform = animal.transform;
		animalTransform.parent = transform;
		animalTransform.localPosition = Vector3.zero;
		// Places the animal at the minigame's origin, turned 180 degrees around Y.
		animalTransform.localRotation = Quaternion.Euler( 0, 180, 0 );
	}
	
	#region Event Actions
	
	public void OnCameraMovedToFloor( HouseFloor floor ){
		// Relays the floor's camera arrival as OnCameraMovedToMinigame, which the animal
		// components handle.
		DispatchMessage( "OnCameraMovedToMinigame", this );
	}
	
	#endregion

	#region Items
	
	private HouseFloorMinigameItem InstantiateMinigameItem( bool isLeft ){
		HouseFloorMinigameItem minigameItem = null;
		HouseFloorMinigameItem minigameItemPrefab = isLeft ? minigameItemPrefabLeft : minigameItemPrefabRight;
		// Returns null when the prefab for that side is unset. PutItemInAnimalHand skips null
		// items.
		if( minigameItemPrefab != null ){
			GameObject minigameItemObject = (GameObject) Instantiate( minigameItemPrefab.gameObject );
			minigameItem = minigameItemObject.GetComponent<HouseFloorMinigameItem>();
		}
		return minigameItem;
	}
	
	private void AttachItemToAnimal( HouseAnimal animal ){
		HouseFloorMinigameItem minigameItemLeft = InstantiateMinigameItem(isLeft:true);
		HouseFloorMinigameItem minigameItemRight = InstantiateMinigameItem(isLeft:false);
		PutItemInAnimalHand( animal, minigameItemLeft, isLeft:true );
		PutItemInAnimalHand( animal, minigameItemRight, isLeft:false );
	}
	
	private void PutItemInAnimalHand( HouseAnimal animal, HouseFloorMinigameItem item, bool isLeft ){
		if( item != null ){
			Transform itemHandPoint = isLeft ? animal.GetHandPointLeft() : animal.GetHandPointRight();
			Transform itemTransform = item.transform;
			
			Vector3 rotation = item.GetRotationForAnimal( animal.animalType );
			// The item is parented to the hand point with zero local offset, then turned by the
			// Euler angles configured for this animal type.
			itemTransform.parent = itemHandPoint;
			itemTransform.localPosition = Vector3.zero;
			itemTransform.localRotation = Quaternion.Euler( rotation );
		}
	}
	
	#endregion
}
