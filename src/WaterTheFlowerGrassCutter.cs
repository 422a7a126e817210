/*
 * A grass layer that touch rays erase. CutGrass finds hits on the painted mesh, and DrawOnLawn
 * draws transparent lines at their UV; StartPainting starts a new stroke. Each frame, the pixels
 * Painting3D last cleared are subtracted from a count of visible pixels made once after Start.
 * When the remaining share falls below 1 - fadeOutPercentage, the layer fades out, its collider is
 * turned off, and OnGrassCleaned is sent once. A frame that clears more than effectCleanPixelNum
 * pixels during a stroke sends PlayGrassParticle.
 */
using UnityEngine;

public class WaterTheFlowerGrassCutter : DispatchingMonoBehaviour {
	
	public ParticleSystem fingerPariticle;
	public float fadeOutPercentage;
	
	private Painting3D painting;
	private GameStepInfo stepInfo;	
	private Texture originTexture;
	
	private bool isCleaned;
	private bool isPainting;
	private float remainingPixels;
	private float totalPixels;
	
	private int effectCleanPixelNum = 80;
	
	// Use this for initialization
	void Start () {
		painting = gameObject.GetComponentInChildren<Painting3D>();
		isCleaned = false;
		// The first count waits 0.2 seconds and retries until the painting has a texture.
		Invoke("GetTotalPixels",0.2f);
		fingerPariticle.Stop();
	}
	
	private void GetTotalPixels()
	{
		if(painting == null||
		painting.renderer == null ||
		painting.renderer.material.mainTexture == null){
			Invoke("GetTotalPixels",0.2f);
			return;}
		
		CancelInvoke("GetTotalPixels");
		totalPixels = 0;
		Texture2D tex = painting.renderer.material.mainTexture as Texture2D;	
			for(int x = 0;x<tex.width;x++)
			{
				for(int y = 0;y<tex.height;y++)
				{
					// Only pixels with alpha above 0 count as grass.
					if(tex.GetPixel(x,y).a>0)
						totalPixels++;
				}
			}
			remainingPixels = totalPixels;
			painting.enabled = true;
			originTexture = painting.renderer.sharedMaterial.mainTexture;
	}
	
	// Update is called once per frame
	void Update () {
		// Counting stops once the grass is cleaned, so OnGrassCleaned is sent only once.
		if(!isCleaned)
		CalculateRemainPixels();
	}
	
	public void CutGrass(Ray ray)
	{
		
		RaycastHit[] lawns = Physics.RaycastAll(ray, float.MaxValue);

		for(int i = 0;i<lawns.Length;i++)
		{
			if(lawns[i].transform==painting.gameObject.transform)
			{
					DrawOnLawn(lawns[i]);
			}
		}
	}
	
	private void DrawOnLawn(RaycastHit info)
	{
		if(painting == null||
		painting.renderer == null ||
		painting.renderer.sharedMaterial.mainTexture == null){
			return;}
		Vector3 direction = info.point - this.transform.position;
			Vector3 texel = info.textureCoord;
			Vector3 texelPosition = texel;
			
			texelPosition.x*=painting.renderer.sharedMaterial.mainTexture.width;
			texelPosition.y*=painting.renderer.sharedMaterial.mainTexture.height;
			
			Color col = Color.white;
			col.a=0;
			
			// The first hit of a stroke moves the pen before drawing, so the new line does not
			// join the previous stroke.
			if(!isPainting)
			painting.MoveToTexel(texelPosition);
			
			painting.LineToTexel(texelPosition,col,col);
			isPainting = true;
	}
	
	private void CalculateRemainPixels()
	{
		int clearedPixels = painting.GetLastAmountClearedPixels();
		
		if(clearedPixels>effectCleanPixelNum&&isPainting)
		{
			DispatchMessage("PlayGrassParticle",null);
		}
		
		remainingPixels-=clearedPixels;
		// Example: with 10000 pixels and fadeOutPercentage 0.7, cleaning finishes when fewer than
		// 3000 pixels remain.
		float ratio = (remainingPixels)*1.0f/totalPixels;
		
		if(ratio<(1-fadeOutPercentage))
		{
			StartFadeOut();
			Disable();
			isCleaned = true;
			DispatchMessage("OnGrassCleaned",null);
		}
	}
	
	private void StartFadeOut()
	{
		iTween.FadeTo(painting.gameObject,0,1);
	}
	
	private void Disable()
	{
		MeshCollider collider = gameObject.GetComponentInChildren<MeshCollider>();
		collider.enabled = false;
	}
	
	public void StartPainting()
	{
		isPainting = false;
	}
}
