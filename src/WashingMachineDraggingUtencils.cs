/*
 * Guides dragging utensils into two groups of slots. ApplyEventListener registers this object as a
 * listener on each utensil's WashingMachineDrag, and StartDragging enables those drags, which
 * Start disabled, and caches the main camera. When a drag ends, a ray through the touch point,
 * tested against the plates collider and the cups and glasses collider, decides the result. A
 * matching utensil moves into the first empty slot of its group and is locked; any other goes back
 * to originalPos. A pickup sound plays on drag start, and a place sound plays when a slot move
 * finishes.
 */
using UnityEngine;

public class WashingMachineDraggingUtencils : MonoBehaviour
{
	public GameObject utencilsParent;
	
	public Transform platesSlotsParent;
	public Transform cupsGlassesSlotsParent;
	
	public AudioSource generalPickUpAudioSource;
	
	public AudioSource draggingAudioSource;

	public AudioClip dragPlate;
	public AudioClip dragGlass;
	public AudioClip placePlate;
	public AudioClip placeGlass;
	
	private GameObject curDraggingObject;
	private bool startDragging = false;
	
	private Camera usingCamera;
	
	public void StartDragging()
	{
		startDragging = true;
		EnableDragging(true);
		
		// The drags stay disabled until this call, so OnDragEnd, which needs usingCamera, cannot
		// arrive first.
		usingCamera = Camera.mainCamera;
	}
	
	public void ApplyEventListener()
	{
		foreach(WashingMachineUtencilsInfo utencilInfo in utencilsParent.GetComponentsInChildren<WashingMachineUtencilsInfo>())
		{
			var drag = utencilInfo.gameObject.GetComponent<WashingMachineDrag>();
			if (drag != null)
			{
				drag.AddEventListener(gameObject);
			}
		}
	}
	
	// Use this for initialization
	void Start ()
	{
		startDragging = false;
		
		EnableDragging(false);
		
	}
	
	private void OnDragStart(System.Object parameter)
	{
		curDraggingObject = parameter as GameObject;
		var utencile = curDraggingObject.GetComponent<WashingMachineUtencilsInfo>();
		PlayGeneralPickUpSound();
	}
	
	private void OnDragEnd()
	{
		CheckCollisionWithDrawer();
		curDraggingObject = null;
	}
	
	private void CheckCollisionWithDrawer()
	{
		Ray ray = usingCamera.ScreenPointToRay(WashingMachineCommon.GetTouchPosition());
		
		RaycastHit hit;
		UtencilsType type = curDraggingObject.GetComponent<WashingMachineUtencilsInfo>().type;
		
		// Plates are tested first. A plate over the cups slots reaches the else-if and goes back,
		// and a glass released over the plate slots is tested against the cups collider and goes
		// back if it misses.
		if ((platesSlotsParent.collider.Raycast(ray, out hit, Mathf.Infinity)) && type == UtencilsType.Plates)
		{
			PutSelectedUtencilsIntoSlot(GetEmptyPlatesSlot());
		}
		else if (cupsGlassesSlotsParent.collider.Raycast(ray, out hit, Mathf.Infinity))
		{
			if (type == UtencilsType.Cups 
				|| type == UtencilsType.Glasses)
			{
				PutSelectedUtencilsIntoSlot(GetEmptyCupsGlassesSlot());
			}
			else
			{
				MoveDraggingUtencilsBack();
			}
		}
		else
		{
			MoveDraggingUtencilsBack();
		}
	}
	
	private void PutSelectedUtencilsIntoSlot(Transform slot)
	{
		// Reparenting first makes zero local position and rotation mean the slot's own origin and
		// orientation. It also takes the utensil out of utencilsParent, which Game8Step1 counts.
		curDraggingObject.transform.parent = slot;
		
		iTweenParams para = new iTweenParams();
		para.time = 0.5f;
		para.position = new Vector3(0, 0, 0);
		para.isLocal = true;
		para.onCompleteTarget = this.gameObject;
		para.onComplete = "OnMovedUtencilsToTarget";
		// The utensil travels with the tween, because OnDragEnd clears curDraggingObject before
		// the 0.5-second move ends.
		para.onCompleteParams = curDraggingObject;
		iTween.MoveTo(curDraggingObject, para.ToHash());
		
		// WashingMachineDrag.OnTouch ignores touches once this is set, so a placed utensil cannot
		// be picked up again.
		curDraggingObject.GetComponent<WashingMachineDrag>().FinishDragging = true;
		
		iTweenParams paraRotate = new iTweenParams();
		paraRotate.time = 0.5f;
		paraRotate.isLocal = true;
		paraRotate.rotation = new Vector3(0, 0, 0);
		iTween.RotateTo(curDraggingObject, paraRotate.ToHash());
	}
	
	private void OnMovedUtencilsToTarget(Object sender)
	{
		var utensil = sender as GameObject;
		var info = utensil.GetComponent<WashingMachineUtencilsInfo>();
		if (info.type == UtencilsType.Plates)
		{
			PlaySound(placePlate);
		}
		else
		{
			PlaySound(placeGlass);	
		}
	}
	
	private void MoveDraggingUtencilsBack()
	{
		iTweenParams para = new iTweenParams();
		// The stored position is a world position, so this tween does not set isLocal.
		para.position = curDraggingObject.GetComponent<WashingMachineUtencilsInfo>().originalPos;
		para.time = 0.3f;			
		iTween.MoveTo(curDraggingObject, para.ToHash());
	}
	
	private Transform GetEmptyPlatesSlot()
	{
		foreach(Transform slot in platesSlotsParent.transform)
		{
			// Slots are checked in hierarchy order, and the first one with no child is taken.
			if (slot.childCount == 0)
			{
				return slot;
			}
		}
		return null;
	}
	
	private Transform GetEmptyCupsGlassesSlot()
	{
		foreach(Transform slot in cupsGlassesSlotsParent.transform)
		{
			if (slot.childCount == 0)
			{
				return slot;
			}
		}
		return null;
	}

	private void EnableDragging(bool enable)
	{
		foreach(WashingMachineDrag drag in utencilsParent.GetComponentsInChildren<WashingMachineDrag>())
		{
			drag.enabled = enable;
		}
	}
	
	private void PlaySound(AudioClip clip)
	{
		// PlayOneShot lets several place sounds overlap on one source.
		draggingAudioSource.PlayOneShot(clip);
	}
	
	private void PlayGeneralPickUpSound()
	{
		if (generalPickUpAudioSource.clip != null)
		{
			generalPickUpAudioSource.Play();
		}
	}
}
