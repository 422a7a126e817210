/*
 * Toggles the room lighting with a tap on the switch. A release counts only if the press began on
 * the switch. Switching off clears the lightmaps and probes, puts plain shaders on the listed
 * renderers and hides rabbit shadows; switching on restores them. The lights start on, so Awake
 * applies the lit shaders.
 */
using UnityEngine;

/*
 *开关灯
 */
public class FeedRabbitsLightSwitch : MonoBehaviour
{
	/*
	 * 灯的总父物体
	 */
	public GameObject lightParent;
	public LightProbes lightProbes;
	public Texture2D lightmapFar0;
	public Texture2D lightmapFar1;

	/*
	 * 需要修改 shadow 的兔子
	 */
	public FeedRabbitsRabbit[] rabbits;

	/*
	 * 需要修改 shader 的粒子renderer
	 */
	public Renderer[] particleRenderers;
	
	/*
	 * 需要修改 shader 的静态 object 的 renderer
	 */
	public Renderer[] staticRenders;

	/*
	 * 开和关灯的时候 unity 的 lightmap 图的数据
	 */
	private LightmapData[] lightmapData;

	public AudioSource lightSwitchAudioSource;

	private bool isOn;
	private bool touched;

	public bool IsLightOn
	{
		get{	return isOn;	}
	}

	/// <summary>
	/// Saves the current lightmaps for the next switch-on; nothing else fills lightmapData, so this
	/// must run before the lights are first turned off.
	/// </summary>
	public void ResetLightmap()
	{
		Debug.Log("reset lightmap");
		LightmapSettings.lightProbes = lightProbes;
		lightmapData = LightmapSettings.lightmaps;
	}

	void Awake () 
	{
		isOn = true;
		touched = false;
		ChangeStaticObjectShaderTo("Zin/Unlit/Opaque");
		ChangeParticleShaderTo("Particles/Alpha Blended");
	}
	
	void Start () 
	{

	}

	private void OnTouch(UnityInputDetectorTouch touch)
	{
		touched = true;
	}

	private void OnTouchRelease(UnityInputDetectorTouch touch)
	{
		// A release with no press on the switch is ignored.
		if(!touched)
		{
			return;
		}
		
		touched = false;
		
		if(isOn)
		{
			// 关灯的代码
			
			LightmapSettings.lightmaps = null;
			LightmapSettings.lightProbes = null;

			ChangeStaticObjectShaderTo("Mobile/Diffuse");
			ChangeParticleShaderTo("Mobile/Diffuse");

			SetRabbitsShadowVisibe(false);
		}
		else
		{
			// 开灯的代码

			LightmapSettings.lightmaps = lightmapData;
			LightmapSettings.lightProbes = lightProbes;

			ChangeStaticObjectShaderTo("Zin/Unlit/Opaque");
			ChangeParticleShaderTo("Particles/Alpha Blended");

			SetRabbitsShadowVisibe(true);
		}
		
		isOn = !isOn;
		
		PlayLightSwitchSound();
	}

	private void SetRabbitsShadowVisibe(bool visible)
	{
		foreach(FeedRabbitsRabbit r in rabbits)
		{
			r.SetShadowVisible(visible);
		}
	}

	private void ChangeStaticObjectShaderTo(string name)
	{
		foreach(Renderer r in staticRenders)
		{
			// sharedMaterial changes the material itself, so every renderer that uses it switches
			// shader too.
			r.sharedMaterial.shader = Shader.Find(name);
		}
	}

	private void ChangeParticleShaderTo(string name)
	{
		foreach(Renderer r in particleRenderers)
		{
			r.sharedMaterial.shader =  Shader.Find(name);
		}
	}

	private void OnTouchReleaseAnywhere(UnityInputDetectorTouch touch)
	{
		touched = false;
	}

	private void PlayLightSwitchSound()
	{
		if(lightSwitchAudioSource.clip != null)
		{
			lightSwitchAudioSource.Play();
		}
	}
}
