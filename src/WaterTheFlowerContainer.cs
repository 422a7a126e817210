/*
 * A hidden flower that appears the first time OnGrow is called. OnGrow turns on the renderer,
 * moves the flower along z by an amount shared by all flowers, sets the sprite to a random
 * multiple of 45 degrees, and then scales it up from zero while it turns a little further over one
 * second.
 */
using UnityEngine;

public class WaterTheFlowerContainer : MonoBehaviour {

	public bool isShow;
	
	private MeshRenderer render;
	private tk2dSprite flowerSprite;
	
	// Use this for initialization
	void Start () {
		isShow = false;
		render = gameObject.GetComponentInChildren<MeshRenderer>();
		flowerSprite = gameObject.GetComponentInChildren<tk2dSprite>();
		render.enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	/// <summary>
	/// Static, so it is shared by all flowers: the first flower to grow moves by 0, the second by
	/// -0.001, and so on.
	/// </summary>
	static float growDepth;
	public void OnGrow()
	{
		if(!isShow)
		{
			render.enabled = true;
			AdjustDepth();
			RotateRandomly();			
			isShow = true;
		}
	}
	
	private void AdjustDepth()
	{
		Vector3 newPos = transform.position;
		newPos.z+=growDepth;
		growDepth+=-0.001f;
		transform.position = newPos;
	}
	
	private void RotateRandomly()
	{
		float min = 0;
		float max = 315;
		float step = 45;
		// The int overload excludes its maximum: (315/45+1) = 8 gives 0..7, which makes angles 0
		// to 315 in steps of 45.
		float angle = UnityEngine.Random.Range(0,(int)((max-min)/step+1)) * step;
		
		Quaternion newRot = flowerSprite.transform.rotation;
		newRot.eulerAngles = new Vector3(0,0,angle);
		flowerSprite.transform.rotation = newRot;
		
		
		flowerSprite.transform.localScale = Vector3.zero;
		
		// This gives -2 to 1; a 0 becomes -1, so the added turn is -90, -45 or 45 degrees.
		int dir = UnityEngine.Random.Range(-2,2);
		if(dir == 0)
			dir = -1;
		iTweenParams scaleParams = new iTweenParams();
		scaleParams.scale = Vector3.one;
		scaleParams.amount = new Vector3(0,0,step*dir);
		scaleParams.easeType = iTween.EaseType.linear;
		scaleParams.time = 1;
		// Both tweens use the same hash: ScaleTo reads the scale and RotateAdd reads the amount.
		iTween.ScaleTo(flowerSprite.gameObject,scaleParams.ToHash());
		iTween.RotateAdd(flowerSprite.gameObject,scaleParams.ToHash());
	}
}
