/*
 * Runs one step of a flower-watering scene. PrepareStep finds the flower layer, grass cutter, jug
 * and mowing machine, takes the hand from its children, and registers this object as a listener on
 * each of them and on the sparks; the private handlers named after their messages then drive the
 * step. When the machine moves out, watering starts and the hand brings the jug, and jug moves are
 * passed on to the layer. OnComplete sends the jug away, starts sparks one second later, and
 * reports the step complete one second after the sparks stop.
 */
using UnityEngine;

public class Game12Step1 : MonoBehaviour {
	
	public AreaSparks areaSparks;
	public PandaHand pandaHand;
	
	private WaterTheFlowerLayer flowerLayer;
	private WaterTheFlowerGrassCutter grassCutter;
	private WaterTheFlowerJug jug;
	private WaterTheFlowerMowingMachine mowingMachine;
	
	
	
	private void StartStep()
	{
		// The delayed call needs pandaHand and jug, so PrepareStep must have run within that
		// second.
		Invoke("MakePixelPerfect",1f);
	}
	
	private void PrepareStep()
	{
		flowerLayer = UnityObjectHelper.FindObjectByType<WaterTheFlowerLayer>();
		flowerLayer.AddEventListener(this.gameObject);
		
		grassCutter = UnityObjectHelper.FindObjectByType<WaterTheFlowerGrassCutter>();
		grassCutter.AddEventListener(this.gameObject);
		
		jug = UnityObjectHelper.FindObjectByType<WaterTheFlowerJug>();
		jug.AddEventListener(this.gameObject);
		
		mowingMachine = UnityObjectHelper.FindObjectByType<WaterTheFlowerMowingMachine>();
		mowingMachine.AddEventListener(this.gameObject);
		
		// The inspector value of pandaHand is replaced by the first PandaHand found in this
		// object's children.
		pandaHand = GetComponentInChildren<PandaHand>();
		pandaHand.AddEventListener(this.gameObject);
			
		areaSparks.AddEventListener(this.gameObject);
	}
	
	
	private void BringJug()
	{
		// The offset places the hand relative to the jug.
		pandaHand.Show(jug.gameObject,new Vector3(-0.12f,-0.04f,0f));
	}
	
	private void OnJugTaken()
	{
		pandaHand.Take();
	}
	
	private void MakePixelPerfect()
	{
		tk2dSprite sprite = pandaHand.GetComponentInChildren<tk2dSprite>();
		sprite.MakePixelPerfect();		
		jug.MakePixelPerfect();
	}
	
	private void OnJugMove(WaterTheFlowerJug jug)
	{
		// Only the jug's water point is passed on, so the layer tests touches at the spout and not
		// at the jug's pivot.
		flowerLayer.DetectTouch(jug.GetWaterPosition());	
	}
	
	private void OnMachineMoveOut()
	{
		// The flower collider is switched on before watering starts, so the layer can detect the
		// jug from the first move.
		flowerLayer.ToggleFlowerCollider(true);
		flowerLayer.StartWaterTheFlower();
		BringJug();
	}
	
	private void OnComplete()
	{
		jug.OnComplete();
		
		Invoke("StartSpark",1f);
	}
	
	private void StartSpark()
	{
		areaSparks.StartSparks();
	}
	
	private void OnStopSparks()
	{
		// Invoke finds the method by its string name, so this string and the method name must keep
		// the same spelling.
		Invoke("StepCompeleted",1f);
	}
	
	private void StepCompeleted()
	{
		UnityObjectHelper.FindObjectByType<GameStepManager>().StepComplete();
	}
}
