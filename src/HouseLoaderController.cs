/*
 * Shows the mop loading animation by enabling its renderer and playing MopInLoading, and hides it
 * by disabling the renderer.
 */
using UnityEngine;

public class HouseLoaderController : MonoBehaviour 
{
	public Renderer mopRenderer;
	public Animation mopAnimation;
	private int defaultAntiAliasing;
	
	void Start()
	{
	}
	
	void ShowMop()
	{
		mopAnimation.Play("MopInLoading");
		mopRenderer.enabled = true;
	}
	
	void HideMop()
	{
		mopRenderer.enabled = false;
	}
	
	void OnDestroy()
	{
	}
}
