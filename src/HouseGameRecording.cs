/*
 * Runs a scripted camera flight through the house's floors, started by a tap in the bottom-right
 * corner of the screen. Start collects one camera per floor and parks the main camera at the top
 * floor's view. A tap shows sunrise with morning lightmaps and, four seconds later, moves the
 * camera rig down while the camera turns floor by floor. Each finished rotation tween calls
 * OnStageComplete, which picks the next floor; at the bottom, evening lightmaps load and the
 * flight runs back up, after which another tap can restart it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HouseGameRecording : MonoBehaviour
{
	
	/// <summary>
	/// Seconds for each per-floor rotation and field-of-view tween; the rig's move lasts floorTime
	/// times the floor count, so 1 s and 5 floors give 5 s.
	/// </summary>
	public float floorTime = 1.0f;
	public iTweenPath movePath;
	public iTweenPath rotatePath;
	private List<Camera> cameras;
	private bool moveDown;
	private int curFloorID;
	private HouseDayNight houseDayNight;
	/// <summary>
	/// True from the tap until the upward pass goes past the top floor, which blocks new taps.
	/// </summary>
	private bool isInLoop;
	private Camera targetCamera;
	// Use this for initialization
	void Start ()
	{
		targetCamera = Camera.mainCamera;
		houseDayNight = UnityObjectHelper.FindObjectByType<HouseDayNight>();
		cameras = new List<Camera>();
		SetNodesByFloorCamera();
		curFloorID = 5;
		moveDown = true;
		UnityObjectHelper.FindObjectByType<FramerateIndicator>().gameObject.SetActive(false);
		UnityObjectHelper.FindObjectByType<TestButtonsController>().gameObject.SetActive(false);
		if(UnityObjectHelper.FindObjectByType<HomeButton>() != null)
		{
			UnityObjectHelper.FindObjectByType<HomeButton>().gameObject.SetActive(false);
		}
		if(UnityObjectHelper.FindObjectByType<HouseWorkListOpenButton>() != null)
		{
			UnityObjectHelper.FindObjectByType<HouseWorkListOpenButton>().gameObject.SetActive(false);
		}
		SetProofState();
	}
	
	private HouseSwitchLightmap GetLightmapSwitch()
	{
		return UnityObjectHelper.FindObjectByType<HouseSwitchLightmap>();
		
	}
	
	private HouseLightmapping GetLightmap()
	{
		return UnityObjectHelper.FindObjectByType<HouseLightmapping>();
		
	}
	
	/// <summary>
	/// Builds cameras so that index = floor id - 1: the list is first padded with nulls to the
	/// floor count, then each floor writes its camera into its own slot. Ids must run 1..N; an id
	/// outside that range throws, and two floors sharing an id leave a null slot.
	/// </summary>
	void SetNodesByFloorCamera()
	{
		HouseFloor[] floors = UnityObjectHelper.FindObjectsByType<HouseFloor>();
		for(int i=0; i<floors.Length; i++)
			cameras.Add(null);
		for(int i=0; i<floors.Length; ++i)
		{
			int floorIndex = floors[i].GetFloorId()-1;
			cameras[floorIndex] = floors[i].GetFloorCamera();
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(Input.GetMouseButtonDown(0))
		{
			// Mouse position has its origin at the bottom-left, so this accepts taps in the right
			// 20% of the width and the bottom 20% of the height.
			if(Input.mousePosition.x >= Screen.width*0.8f)
			{
				if(Input.mousePosition.y <= Screen.height*0.2f)
				{
					if(moveDown && !isInLoop)
					{
						if(UnityObjectHelper.FindObjectByType<HomeButton>() != null)
						{
							UnityObjectHelper.FindObjectByType<HomeButton>().gameObject.SetActive(false);
						}
						if(UnityObjectHelper.FindObjectByType<HouseWorkListOpenButton>() != null)
						{
							UnityObjectHelper.FindObjectByType<HouseWorkListOpenButton>().gameObject.SetActive(false);
						}
						isInLoop = true;
						houseDayNight.ShowSunrise();
						GetLightmap().LoadLightMaps(HouseTimePeriod.Morning);
						SetProofState();
						Invoke("MoveDown", 4);
						if(UnityObjectHelper.FindObjectByType<HouseCamera>() != null)
						{
							UnityObjectHelper.FindObjectByType<HouseCamera>().enabled = false;
						}
					}
				}
			}
		}
	}
	
	void SetProofState()
	{
		//set floor camera
		targetCamera.transform.parent.position = cameras[cameras.Count-1].transform.position;
		targetCamera.transform.rotation = cameras[cameras.Count-1].transform.rotation;
		targetCamera.fieldOfView = cameras[cameras.Count-1].fieldOfView;
		
	}
	/// <summary>
	/// The rig moves to the bottom floor in one tween while MoveToFloor turns the camera; every
	/// later turn comes from OnStageComplete.
	/// </summary>
	void MoveDown()
	{
		curFloorID = cameras.Count;
		MoveToFloor(curFloorID-1);
		//move position
		MoveCameraToPosition(cameras[0].transform.position);
	}
	
	void MoveUp()
	{
		curFloorID = 1;
		//set floor camera
		targetCamera.transform.parent.position = cameras[0].transform.position;
		targetCamera.transform.rotation = cameras[0].transform.rotation;
		targetCamera.fieldOfView = cameras[0].fieldOfView;
		MoveToFloor(curFloorID+1);
		//move position
		MoveCameraToPosition(cameras[cameras.Count-1].transform.position);
	}
	
	/// <summary>
	/// floorId must be between 1 and cameras.Count; the field-of-view tween runs alongside the
	/// rotation for the same time.
	/// </summary>
	void MoveToFloor(int floorId)
	{
		Debug.Log("MoveToFloor");
		//move rotation
		RotateCameraToAngles(cameras[floorId-1].transform.rotation.eulerAngles);
		//control camera's Field of view
		ChangeCameraFieldofView(cameras[floorId-1].fieldOfView);
	}
	
	void MoveCameraToPosition(Vector3 position)
	{
		iTweenParams tweenParams = new iTweenParams();
		tweenParams.position = position;
		tweenParams.time = floorTime*cameras.Count;
		tweenParams.easeType = iTween.EaseType.linear;
		iTween.MoveTo(targetCamera.transform.parent.gameObject, tweenParams.ToHash());
	}
	
	void RotateCameraToAngles(Vector3 eulerAngles)
	{
		iTweenParams tweenParams = new iTweenParams();
		tweenParams.rotation = eulerAngles;
		tweenParams.time = floorTime;
		tweenParams.isLocal = true;
		tweenParams.easeType = iTween.EaseType.linear;
		tweenParams.onComplete = "OnStageComplete";
		tweenParams.onCompleteTarget = gameObject;
		iTween.RotateTo(targetCamera.gameObject, tweenParams.ToHash());
		
	}
	
	void ChangeCameraFieldofView(float fieldOfView)
	{
		iTweenParams tweenParams = new iTweenParams();
		tweenParams.from = targetCamera.fieldOfView;
		tweenParams.to = fieldOfView;
		tweenParams.time = floorTime;
		tweenParams.onUpdate = "UpdateCameraFieldOfView";
		tweenParams.onUpdateTarget = gameObject;
		tweenParams.easeType = iTween.EaseType.linear;
		iTween.ValueTo(targetCamera.gameObject, tweenParams.ToHash());
	}
	
	void UpdateCameraFieldOfView(float fieldOfView)
	{
		targetCamera.fieldOfView = fieldOfView;
	}
	
	/// <summary>
	/// Trace with 5 floors going down: MoveDown leaves curFloorID at 5, then each completion lowers
	/// it (4, 3, 2, 1) and turns to cameras[curFloorID - 1]; at 0, evening loads after 1 s and
	/// MoveUp after 3 s. Going up, it climbs until it exceeds the count, which re-arms the tap.
	/// </summary>
	void OnStageComplete()
	{
		//floor up or down
		Debug.Log("OnStageComplete");
		if(moveDown)
		{
			curFloorID --;
			if(curFloorID <= 0)
			{
				Invoke("ShowEvening", 1);
				moveDown = false;
				Invoke("MoveUp", 3);
			}
			else 
				MoveToFloor(curFloorID);
		}
		else
		{
			curFloorID ++;
			if(curFloorID > cameras.Count)
			{
				isInLoop = false;
				moveDown = true;
			}
			else 
				MoveToFloor(curFloorID);
		}
		
	}
	
	void ShowEvening()
	{
		GetLightmap().LoadLightMaps(HouseTimePeriod.Evening);
	}
}
