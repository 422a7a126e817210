/*
 * Each frame while the lawn machine moves, casts a ray through its x and y. Where the ray hits
 * this object, it draws a fully transparent line into the Painting3D texture at the hit's UV, so
 * the mowed path becomes see-through. On destroy, the shared material gets back the texture it had
 * at Start.
 */
using UnityEngine;

public class LawnTexturePainter : MonoBehaviour {
	
	private Painting3D painting;
	private LawnMachine lawnMachine;
	private GameStepInfo stepInfo;
	
	private Texture originTexture;
	// Use this for initialization
	void Start () {
		lawnMachine = UnityObjectHelper.FindObjectByType<LawnMachine>();
		lawnMachine.AddEventListener(this.gameObject);
		stepInfo = UnityObjectHelper.FindObjectByType<GameStepInfo>();
		painting = this.gameObject.GetComponent<Painting3D>();
		painting.enabled = true;
		// This is kept so that OnDestroy can put the texture back on the shared material.
		originTexture = painting.renderer.sharedMaterial.mainTexture;
	}
	
	// Update is called once per frame
	void Update () {
		DoRaycast();
	}
	
	void OnDestroy()
	{
		painting.renderer.sharedMaterial.mainTexture = originTexture;
	}
	
	private void DoRaycast()
	{
		if(!lawnMachine.isMoving())
		{
			return;
		}
		
		// The ray starts at z = -10 and points along +z toward the lawn.
		Vector3 rayStartPosition = new Vector3(lawnMachine.transform.position.x,lawnMachine.transform.position.y,-10);
		
		RaycastHit[] lawns = Physics.RaycastAll(rayStartPosition,Vector3.forward, float.MaxValue);
		
		for(int i = 0;i<lawns.Length;i++)
		{
			// Only hits on this lawn are drawn.
			if(lawns[i].transform==this.transform)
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
			// Scales UV into pixel coordinates. Example: UV (0.25,0.5) on a 512x256 texture gives
			// (128,128).
			Vector3 texelPosition = texel;texelPosition.x*=painting.renderer.sharedMaterial.mainTexture.width;
			texelPosition.y*=painting.renderer.sharedMaterial.mainTexture.height;
				
			Color col = Color.white;
			// Alpha 0 makes the painted pixels transparent.
			col.a=0;
			painting.LineToTexel(texelPosition,col,col);
	}
}
