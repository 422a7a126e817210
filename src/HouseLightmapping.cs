/*
 * Blends the house's renderers that use the Custom/Blend Lightmap shader between two lightmaps. At
 * Start it collects those renderers under the House object. When loading completes, the switcher
 * is set to the saved time period and each renderer's second lightmap texture is assigned with the
 * blend at 0. StartFade then ramps the blend from 0 toward 1 over a given duration, together with
 * the light probes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HouseLightmapping : DispatchingMonoBehaviour {
	private List<Transform> lightmapObjects;
	private HouseSwitchLightmap lightmapSwitcher;
	
	#region Event Actions
	
	private void Start(){
		lightmapSwitcher = GetComponentInChildren<HouseSwitchLightmap>();
		InitialLightmapObjcts();
	}
	
	/// <summary>
	/// Reads the period from the HouseManager singleton, so the lightmaps match the saved state.
	/// </summary>
	public void OnLoadSequenceComplete(){
		HouseManager manager = HouseManager.GetManager();
		LoadLightMaps( manager.GetTimePeriod() );
	}
	
	#endregion
	
	public void LoadLightMaps( HouseTimePeriod curTime ){
		lightmapSwitcher.SetCurPeroid( curTime );
		UpdateObjectLightmaps();
	}
	
	public void StartFade( float duration ){
		// The probes are prepared for fading before the coroutine starts, because each frame of
		// the fade calls FadeLightProbes.
		lightmapSwitcher.SetupLightProbesForFading();
		StartCoroutine( FadeTo( duration ) );
	}
	
	/// <summary>
	/// The alpha is the elapsed fraction of the duration. Example: with duration 2, after 0.5
	/// seconds the alpha is 0.25. A duration of 0 or less skips the loop entirely.
	/// </summary>
	private IEnumerator FadeTo( float duration ){
		float startTime = Time.time;
		while( Time.time - startTime < duration ){
			float curAlpha = Mathf.Lerp( 0.0f, 1.0f, (Time.time - startTime)/duration );
			SetLightmapPercentage( curAlpha );
			lightmapSwitcher.FadeLightProbes( curAlpha );
			
			yield return 0;
		}
	}
	
	private void SetLightmapPercentage( float percentage ){
		// Children of each collected transform are also searched, and only renderers whose
		// material uses the blend shader are changed.
		foreach( Transform lightmapObject in lightmapObjects ){
			Renderer[] renderers = lightmapObject.GetComponentsInChildren<Renderer>();
			foreach( Renderer render in renderers ){
				if( render.material.shader == Shader.Find("Custom/Blend Lightmap") ){
					render.material.SetFloat("_LightmapBlend", percentage );
				}
			}
		}
	}
	
	/// <summary>
	/// Renderers are matched by shader only once, here, so renderers created under the house later
	/// are not part of any fade.
	/// </summary>
	private void InitialLightmapObjcts(){
		lightmapObjects = new List<Transform>();
		House house = UnityObjectHelper.FindObjectByType<House>();
		Renderer[] renderers = house.gameObject.GetComponentsInChildren<Renderer>();
		foreach( Renderer rend in renderers ){
			if( rend.material.shader == Shader.Find("Custom/Blend Lightmap") ){
				lightmapObjects.Add( rend.transform );
			}
		}
	}
	
	private void UpdateObjectLightmaps(){
		foreach( Transform lightmapObject in lightmapObjects ){
			// Each renderer's own lightmapIndex selects its texture from the switcher. The values
			// are written to sharedMaterial, so every renderer sharing that material gets them.
			// The blend is reset to 0 so the next fade starts from the beginning.
			int lightmapIndex = lightmapObject.renderer.lightmapIndex;
			Texture2D lightmapTexture = lightmapSwitcher.GetLightMapTexture( lightmapIndex );
			lightmapObject.renderer.sharedMaterial.SetTexture("_Lightmap1", lightmapTexture );
			lightmapObject.renderer.sharedMaterial.SetFloat("_LightmapBlend", 0 );
		}
	}
}
