/*
 * Keeps one persistent instance, only on Android or in the editor, that writes mesh data back into
 * every mesh used by a MeshFilter or SkinnedMeshRenderer. It runs when the application pauses or
 * resumes and whenever HouseLoader finishes a load sequence.
 */
using UnityEngine;

public class MeshRendererReloader : MonoBehaviour
{
	private static MeshRendererReloader reloaderInstance;
	
	private void Awake()
	{
		DontDestroyOnLoad(gameObject);
		if(AssertNoInstanceOnAndroid())
		{
			reloaderInstance = this;
		}
		else 
		{
			// A second copy, or a copy on any platform other than Android or the editor, destroys
			// its own object, and reloaderInstance keeps pointing at the first one.
			Destroy(gameObject);
		}
	}
	
	private bool AssertNoInstanceOnAndroid()
	{
		bool result = false;
		if(reloaderInstance == null)
		{
			if(Application.platform == RuntimePlatform.Android || Application.isEditor)
			{
				result = true;
			}
		}
		return result;
	}
	
	private void OnApplicationPause(bool paused)
	{
		ReloadAllMeshes();
	}
	
	public void ReloadAllMeshes()
	{
		MeshFilter[] meshFilters = UnityObjectHelper.FindObjectsByType<MeshFilter>();
		ReloadMeshFilters(meshFilters);
		
		SkinnedMeshRenderer[] skinnedMeshRenderers = UnityObjectHelper.FindObjectsByType<SkinnedMeshRenderer>();
		ReloadSkinnedMeshes(skinnedMeshRenderers);
	}
	
	private void ReloadSkinnedMeshes(SkinnedMeshRenderer[] skinnedMeshRenderers)
	{
		foreach(SkinnedMeshRenderer skinnedMeshRenderer in skinnedMeshRenderers)
		{
			Mesh meshToReload = skinnedMeshRenderer.sharedMesh;
			if(meshToReload != null)
			{
				ReloadMesh(meshToReload);
			}
		}
	}
	
	private void ReloadMeshFilters(MeshFilter[] meshFilters)
	{
		foreach(MeshFilter meshFilter in meshFilters)
		{
			Mesh meshToReload = meshFilter.sharedMesh;
			if(meshToReload != null)
			{
				ReloadMesh(meshToReload);
			}
		}
	}
	
	/// <summary>
	/// Writes the same vertex, color and UV arrays back through the Mesh setters, which pushes the
	/// data into the mesh again without changing its contents.
	/// </summary>
	private void ReloadMesh(Mesh meshToReload)
	{
		meshToReload.vertices = meshToReload.vertices;
		meshToReload.colors = meshToReload.colors;
		meshToReload.colors32 = meshToReload.colors32;
		meshToReload.uv = meshToReload.uv;
	}
}
