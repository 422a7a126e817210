/*
 * An empty marker component; the coffee machine identifies the cup's zone through it.
 */
using UnityEngine;

public class BreakfastCupTrigger : MonoBehaviour 
{
	void Start ()
	{
	}

	void Update ()
	{
	}
}
