/*
 * Runs one step of a toy-fixing game. It spawns toysNo randomly chosen toy prefabs, places a
 * matching part on every slot trigger of each toy, and 0.2 seconds later lets randomly chosen
 * parts fall loose. CheckToys treats the step as finished when each toy's count equals 4; it then
 * starts the area sparks and enables FrontCollider, and once the sparks stop the step manager is
 * told the step is complete. PrepareStep must run before StartStep, because it creates the lists
 * and finds the sparks and the collider.
 */
using UnityEngine;
using System.Collections.Generic;

public class Game14Step1 : DispatchingMonoBehaviour 
{
	#region variables
	private GameStepManager stepManager;
	private AreaSparks areaSparks;
	
	private int toysNo = 3;
	public List<FixToysBehaviour> toysPrefabs;
	private List<FixToysBehaviour> toys;
	private RandomList<FixToysBehaviour> randomToys;
	private bool finished;
	private bool isToysInstantiate;

	private Transform attachPartPoint;
	private GameObject frontCollider;
	#endregion

	private void PrepareStep()
	{
		stepManager = UnityObjectHelper.FindObjectByType<GameStepManager>();
		areaSparks = transform.GetComponentInChildren<AreaSparks>();
		areaSparks.AddEventListener(gameObject);

		toys = new List<FixToysBehaviour>();
		// RandomList gets its own copy of toysPrefabs to draw from.
		randomToys = new RandomList<FixToysBehaviour>(new List<FixToysBehaviour>(toysPrefabs));

		attachPartPoint = transform.Find("AttachPoint");

		frontCollider = GameObject.Find("FrontCollider");
		frontCollider.collider.enabled = false;
	}

	private void StartStep()
	{
		PickRandomToys();
		SpawnParts();
		// Invoke calls the method by name, 0.2 seconds after the parts have been placed.
		Invoke("RandomFallingParts", 0.2f);
	}

	private void PickRandomToys()
	{
		for(int j = 0; j < toysNo; j ++)
		{
			toys.Add(Instantiate(randomToys.GetAny()) as FixToysBehaviour);
			toys[toys.Count - 1].AddEventListener(gameObject);
			toys[j].transform.parent = transform;
			// The loop index j decides each toy's start position.
			toys[j].GetStartPos(j);
			toys[j].EnablePartsDrag();
		}
	}

	private void SpawnParts()
	{
		List<FixToysParts> parts = new List<FixToysParts>(GetComponentsInChildren<FixToysParts>());
		RandomizeParts(parts);
		
		for (int i = 0; i < toys.Count; i ++)
		{
			FixToyPartTrigger[] triggers = toys[i].GetComponentsInChildren<FixToyPartTrigger>();
			
			for (int j = 0; j < triggers.Length; j ++)
			{
				// Takes the first remaining part whose type matches the trigger; removing it
				// afterwards means two triggers of the same type receive different parts.
				int index = parts.FindIndex(p => p.partType == triggers[j].partTrigger);
				Transform attachPoint = parts[index].transform.FindChild("AttachPoint");
				// Uses the same offset as FixToysParts.MovePartToTrigger, so the part's
				// AttachPoint lands on the trigger.
				parts[index].transform.position
					= new Vector3(triggers[j].transform.position.x - attachPoint.localPosition.x,
								  triggers[j].transform.position.y - attachPoint.localPosition.y,
								  triggers[j].transform.position.z);	
				
				//Make sure every part get unique
				parts.RemoveAt(index);
			}
		}
	}

	private void RandomFallingParts()
	{
		List<FixToysParts> list = new List<FixToysParts>(GetComponentsInChildren<FixToysParts>());
		for (int i = 0; i < list.Count; i ++)
		{
			// Draws with replacement: with 8 parts there are 8 draws, so some parts may be dropped
			// twice and others not at all.
			int random = Random.Range(0, list.Count);
			list[random].GetPointBringPartsForward();
			list[random].rigidbody.useGravity = true;
			list[random].rigidbody.isKinematic = false;
			list[random].attachedToTrigger.SetIsOccupiedToFalse();
			list[random].SetIsAttachedToFalse();
		}
		// Set once the drop has run, and read through IsToysInstatiate.
		isToysInstantiate = true;
	}

	private void RandomizeParts(List<FixToysParts> list)
	{
		for (int i = 0; i < list.Count; i ++)
		{
			int random = Random.Range(10, list.Count);
			FixToysParts tmp = list[i];
			list[i] = list[random];
			list[random] = tmp;
		}
	}

	private void CheckToys()
	{
		if (toys != null)
		{
			finished = true;
			for (int i = 0; i < toys.Count; i ++)
			{
				// Any toy whose count is not 4 keeps the step open.
				if (toys[i].count != 4)
				{
					finished = false;
				}
			}
		}

		if (finished)
		{
			OnCompleteGame();
		}
	}

	private void OnCompleteGame()
	{
		areaSparks.StartSparks();
		frontCollider.collider.enabled = true;
	}

	/// <summary>
	/// Handles the sparks registered in PrepareStep and ends the step when they stop.
	/// </summary>
	private void OnStopSparks(AreaSparks sparks)
	{
		stepManager.StepComplete();
	}
	
	public bool IsToysInstatiate()
	{
		return isToysInstantiate;
	}
}
