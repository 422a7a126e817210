/*
 * At Start, sets every BoxCollider on this object and its children to size (0.2, 1, 1), using
 * fields from the base class.
 */
using UnityEngine;

public class LaundrySingleClips : LaundryClips 
{
	void Start()
	{
		curCollider = null;
        localScale = new Vector3(0.2f, 1f, 1f);
        ResetCollider();
	}
	
    protected override void ResetCollider()
    {
        foreach (BoxCollider bc in gameObject.GetComponentsInChildren<BoxCollider>())
        {
            bc.size = localScale;
        }
    }
}
