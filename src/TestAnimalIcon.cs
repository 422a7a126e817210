using UnityEngine;

/// <summary>
/// Marks which animal an icon shows; TestAnimalButton finds icons by this type.
/// </summary>
public class TestAnimalIcon : MonoBehaviour {

	public AnimalType animalType;

	// Use this for initialization
	void Start () {
	
	}
}
