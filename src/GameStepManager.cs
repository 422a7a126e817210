using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Runs a minigame's steps, the objects carrying GameStepInfo in scene order. A step gets
/// PrepareStep once every Start of the scene has run and StartStep a frame later; StepComplete
/// moves to the next one, and after the last the listeners get OnStepsCompleted.
/// </summary>
public class GameStepManager : DispatchingMonoBehaviour
{
	private List<GameStepInfo> steps;
	private int currentStep;
	private bool isPreparing;
	private bool isStarting;
	
	public void Initialize(int firstStep)
	{
		steps = UnityObjectHelper.FindObjectsByTypeAsList<GameStepInfo>();
		currentStep = firstStep;
		isPreparing = true;
	}
	
	public void StepComplete()
	{
		Debug.Log("Step " + currentStep + " complete");
		currentStep++;
		if(currentStep < steps.Count)
		{
			isPreparing = true;
		}
		else
		{
			DispatchMessage("OnStepsCompleted", this);
		}
	}
	
	// Update comes after the frame's Starts, so a step is prepared in a scene that has started,
	// and started after the Starts of what it created while preparing.
	void Update()
	{
		if(isStarting)
		{
			isStarting = false;
			steps[currentStep].SendMessage("StartStep", null, SendMessageOptions.DontRequireReceiver);
		}
		else if(isPreparing)
		{
			isPreparing = false;
			isStarting = true;
			steps[currentStep].SendMessage("PrepareStep", null, SendMessageOptions.DontRequireReceiver);
		}
	}
}
