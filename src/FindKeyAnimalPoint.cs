using UnityEngine;

/// <summary>
/// Empty marker component.
/// </summary>
public class FindKeyAnimalPoint : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
