/*
 * Holds a utensil's type and the world position, first recorded in Awake, that a rejected drag
 * returns it to.
 */
using UnityEngine;

public class WashingMachineUtencilsInfo : MonoBehaviour
{
	public UtencilsType type;
	
	public Vector3 originalPos;
	
	void Awake()
	{
		originalPos = transform.position;
	}
}
