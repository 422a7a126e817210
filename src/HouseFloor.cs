/*
 * Gathers every HouseFloorMinigame under this floor at Start and registers the floor and each
 * minigame as listeners of each other, so events can pass in both directions. The prepare and
 * start handlers read a Hashtable with the keys "recentlycompleted" and "remaining" to decide
 * which minigames to show, hide, lock and unlock. Touches reported by a minigame are passed on as
 * OnMinigameTouched. Camera arrival is passed on only by the floor whose id matches. The floor
 * camera is looked up once, from a child named FloorCamera, and then cached.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HouseFloor : DispatchingMonoBehaviour{
	[SerializeField]
	private int floorId;
	
	private Camera floorCamera;
	
	private List<HouseFloorMinigame> floorMinigames = new List<HouseFloorMinigame>();
	
	#region Event Actions
	
	/// <summary>
	/// Until Start runs, the list is empty, so every query on it returns false and every prepare or
	/// start message does nothing.
	/// </summary>
	void Start(){
		floorMinigames = FindAndListenToFloorMinigames();
	}
	
	private List<HouseFloorMinigame> FindAndListenToFloorMinigames(){
		List<HouseFloorMinigame> foundMinigames = new List<HouseFloorMinigame>(GetComponentsInChildren<HouseFloorMinigame>());
		foreach( HouseFloorMinigame minigame in foundMinigames ){
			minigame.AddEventListener( gameObject );
			AddEventListener( minigame.gameObject );
		}
		return foundMinigames;
	}
	
	public Vector3 GetFloorCameraPosition(){
		Vector3 cameraPosition = GetFloorCamera().transform.position;
		return cameraPosition;
	}
	
	public Camera GetFloorCamera(){
		// If no child is named FloorCamera, Transform.FindChild returns null and reading .camera
		// throws.
		if( floorCamera == null ){
			floorCamera = transform.FindChild("FloorCamera").camera;
		}
		return floorCamera;
	}
	
	public int GetFloorId(){
		return floorId;
	}
	
	/// <summary>
	/// Every minigame ends locked, whichever branch it takes; OnStartMinigames unlocks the playable
	/// ones later, so it must come after this call. Example: recentlyCompleted A, remaining [B]: A
	/// is shown without its animal (passed true), B is shown with its animal, C is hidden.
	/// </summary>
	public void OnPrepareMinigames( Hashtable minigames ){
		MinigameType recentlyCompleted = (MinigameType) minigames["recentlycompleted"];
		List<MinigameType> remainingMinigames = (List<MinigameType>) minigames["remaining"];
		foreach( HouseFloorMinigame minigame in floorMinigames ){
			MinigameType type = minigame.minigameType;
			if( recentlyCompleted != type && !remainingMinigames.Contains( type ) ){
				minigame.HideMinigame();
			}
			else{
				bool completedOnPreparation = (recentlyCompleted == type);
				minigame.ShowMinigame( completedOnPreparation );
			}
			minigame.LockMinigame();
		}
	}
	
	/// <summary>
	/// Minigames matching neither branch get no call here and keep the lock they received during
	/// preparation. The recently completed one is hidden after a one-second delay inside
	/// HideMinigameAsCompleted.
	/// </summary>
	public void OnStartMinigames( Hashtable minigames ){
		MinigameType recentlyCompleted = (MinigameType) minigames["recentlycompleted"];
		List<MinigameType> remainingMinigames = (List<MinigameType>) minigames["remaining"];
		foreach( HouseFloorMinigame minigame in floorMinigames ){
			MinigameType type = minigame.minigameType;
			if( recentlyCompleted != type && remainingMinigames.Contains( type ) ){
				minigame.UnlockMinigame();
			}
			else if( recentlyCompleted == type ){
				minigame.HideMinigameAsCompleted();
			}
		}
	}
	
	public void OnFloorMinigameTouched( HouseFloorMinigame floorMinigame ){
		DispatchMessage( "OnMinigameTouched", floorMinigame );
	}
	
	/// <summary>
	/// Linear scan that stops at the first match. It returns false for an empty list.
	/// </summary>
	public bool AssertContainsMinigame( MinigameType minigameType ){
		bool containsMinigame = false;
		foreach( HouseFloorMinigame minigame in floorMinigames ){
			if( minigame.minigameType == minigameType ){
				containsMinigame = true;
				break;
			}
		}
		return containsMinigame;
	}
	
	public void OnCameraMovedToFloor( int floorId ){
		// Floors that receive this message for another floor id ignore it, so only the target
		// floor notifies its listeners.
		if( floorId == this.floorId ){
			DispatchMessage( "OnCameraMovedToFloor", this );
		}
	}
	
	public bool HasUnlockedMinigames(){
		// List.Find returns null when no minigame is unlocked, so an empty list also gives false.
		HouseFloorMinigame foundUnlockedMinigame = floorMinigames.Find( delegate(HouseFloorMinigame minigame) {
			return !minigame.IsLocked();
		});
		bool hasUnlockedMinigames = (foundUnlockedMinigame != null);
		return hasUnlockedMinigames;
	}
	
	#endregion
}
