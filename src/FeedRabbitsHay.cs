/*
 * At start, Clean hay switches to a named shader with a mid-grey (0.5) color; other hay keeps its
 * material.
 */
using UnityEngine;

/*
 * 干草
 */
public class FeedRabbitsHay : FeedRabbitsStuff 
{
	public HayType hayType;
	
	void Start () 
	{
		if(hayType == HayType.Clean)
		{
			SetShader("obbetor/Light Probes/TransparentProbeIgnoreDepth");
			SetShaderColor(new Color(0.5f, 0.5f, 0.5f, 1f));
		}
	}
}
