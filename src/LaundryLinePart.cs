/*
 * Holds a line segment's type and its single and double clip groups. Start replaces both clip
 * fields with the first such components found on this object or its children.
 */
using UnityEngine;

public class LaundryLinePart : MonoBehaviour 
{
    public LaundrySingleClips singleClips;
    public LaundryDoubleClips doubleClips;
    public LaundryLinePartType type;
	
	void Start()
	{
        singleClips = gameObject.GetComponentInChildren<LaundrySingleClips>();
        doubleClips = gameObject.GetComponentInChildren<LaundryDoubleClips>();
	}
}
