using UnityEngine;

/// <summary>
/// Holds no logic of its own and only marks an object by its type.
/// </summary>
public class BreakfastTeapotCupTrigger : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
