/*
 * Plain data for one toy, with a sound that is looked up by name the first time it plays.
 */
using UnityEngine;

public class ToyScript {

	private string toyName;
	private ToyType toyType;
	private int toyCost;
	private int toyId;
	private AudioSource toySound;


	public ToyScript(string name, ToyType type, int cost, int id) {
		toyName = name;
		toyType = type;
		toyCost = cost;
		toyId = id;
	}

	public string GetName() {
		return toyName;
	}

	/// <summary>
	/// Hides object.GetType; on a ToyScript reference it returns the ToyType.
	/// </summary>
	public ToyType GetType() {
		return toyType;
	}

	public int GetCost() {
		return toyCost;
	}

	public int GetId() {
		return toyId;
	}

	public void PlayToySound() {
		// Unity's null test also treats a destroyed AudioSource as missing.
		if(!toySound) {
			InitiateSound();
		}

		if(!toySound.isPlaying) {
			toySound.Play();
		}
	}


	private void InitiateSound() {
		// Assuming the naming convention stands
		toySound = GameObject.Find(toyName + "Sound").audio;
	}
}
