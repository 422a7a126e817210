/*
 * Runs one step of the toilet-cleaning scene. PrepareStep registers this object as a listener on
 * the hand, brush, spray and sparks, points gravity along +z and sets the scene's light probes.
 * StartStep then hands in the spray. When the spray moves out, the hand brings the brush. When the
 * brush moves out, the switch is highlighted. GameEnd starts the sparks, and one second after they
 * stop the step manager is told the step is complete. OnDestroy restores the gravity that
 * PrepareStep saved.
 */
using UnityEngine;

public class Game9Step1 : MonoBehaviour
{
	public AreaSparks areaSparks;
	public LightProbes lightProbe;
	
	private PandaHand pandaHand;
	private ToiletBrush toiletBrush;
	private ToiletSpray spray;
	private ToiletSwitch toiletSwitch;
	private Vector3 originGravity;
	
	void StartStep(){
		// Both calls are run by name through Invoke, so renaming MakePixelPerfect or BringSpray
		// breaks them without a compile error.
		Invoke("MakePixelPerfect",0.2f);
		Invoke("BringSpray",1);
	}
	
	void PrepareStep(){
		ToiletGameEventManager.GameEnd += OnCleanCompleted;
		
		pandaHand=base.GetComponentInChildren<PandaHand>();
		pandaHand.AddEventListener(gameObject);
		
		toiletBrush=base.GetComponentInChildren<ToiletBrush>();
		toiletBrush.AddEventListener(gameObject);
		
		spray=base.GetComponentInChildren<ToiletSpray>();
		spray.AddEventListener(gameObject);
		
		toiletSwitch=base.GetComponentInChildren<ToiletSwitch>();
		
		areaSparks.AddEventListener(gameObject);
		
		originGravity=Physics.gravity;
		// With gravity along +z, sprayed bacteria fall along the axis that ToiletBacteria uses as
		// height for scaling and that ToiletBrush raycasts along.
		Physics.gravity=new Vector3(0,0,20f);
		
		LightmapSettings.lightProbes = lightProbe;
	} 
	
	
	void OnDestroy(){
		Physics.gravity=originGravity;
		ToiletGameEventManager.GameEnd -= OnCleanCompleted;
	}
	
	void MakePixelPerfect(){
		var sprite =pandaHand.GetComponentInChildren<tk2dSprite>();
		sprite.MakePixelPerfect();
	}
	
	void BringBrush(){
		pandaHand.Show(toiletBrush.gameObject,new Vector3(0.14f,0.16f,0.33f));
	}
	
	void BringSpray(){
		pandaHand.Show(spray.gameObject,Vector3.forward*0.2f);
		spray.MakePixelPerfect();
	}
	
	void OnHandedIn(PandaHand pandaHand){
	}
	
	/// <summary>
	/// The OnBrush and OnSpray handlers are reached through the message names that ToiletBrush and
	/// ToiletSpray dispatch, so each name must match its string exactly.
	/// </summary>
	void OnBrushTaken(ToiletBrush toiletBrush){
		pandaHand.Take();
	}
	
	void OnBrushMovedOut(ToiletBrush toiletBrush){
		toiletSwitch.Highlight();
	}
	
	void OnSprayMovedOut(ToiletSpray toiletSpray){
		Debug.Log("spray move out");
		BringBrush();
	}
	
	void OnSprayTaken(ToiletSpray spray){
		pandaHand.Take();
	}
	
	void OnCleanCompleted(){
		areaSparks.StartSparks();
	}
	
	void OnStopSparks(){
		// The method name must match this string for the delayed call to reach StepCompeleted.
		Invoke("StepCompeleted",1);
	}
	
	void StepCompeleted(){
		UnityObjectHelper.FindObjectByType<GameStepManager>().StepComplete();
	}
}
