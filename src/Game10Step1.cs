/*
 * Runs one sink step as a chain of callbacks passed by method name. Finding the valve or dragging
 * the chain far enough calls OnVavleFound, which plays the water animation. The end of that
 * animation starts the cleaning, and a finished clean starts the sparks. One second after
 * OnStopSparks, the step manager is told the step is complete.
 */
using UnityEngine;

public class Game10Step1 : MonoBehaviour
{
	public SinkFindingValve findingVavle;
	public SinkWater water;
	public SinkCleanDirt cleanDirt;
	public SinkChain chain;
	public AreaSparks areaSparks;
	public SinkCutOutImage sinkCutOutImage;

	private void PrepareStep()
	{
		areaSparks.AddEventListener(gameObject);
		findingVavle.StartFinding(gameObject, "OnVavleFound");
		chain.StartDragging(gameObject, "OnVavleFound");
		sinkCutOutImage.Initialize();
	}
	
	private void StartStep()
	{
		
	}
	
	private void OnVavleFound()
	{
		// Both the valve finder and the chain report to this method. Stopping both here keeps
		// further reports from starting the water animation again.
		chain.StopDragging();
		findingVavle.StopFinding();
		water.PlayWaterSinkingAnim(gameObject, "OnWaterAnimationFinished");
	}
	
	private void OnWaterAnimationFinished()
	{
		Debug.Log("OnWaterAnimationFinished");
		cleanDirt.StartCleaning(gameObject, "OnCleanCompleted");
	}
	
	private void OnCleanCompleted()
	{
		Debug.Log("OnCleanCompleted");
		areaSparks.StartSparks();
	}
	
	private void OnStopSparks()
	{
		Invoke("StepCompeleted", 1);
	}
	
	private void StepCompeleted()
	{
		Debug.Log("step compeleted!");
		
		UnityObjectHelper.FindObjectByType<GameStepManager>().StepComplete();
	}
}
