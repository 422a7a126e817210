/*
 * Tracks how much of the dirt texture has been erased. GetTotalPixels polls until the texture
 * exists, then counts its visible non-black pixels and enables Painting3D. ToiletBrush feeds
 * OnDraw with raycast hits, which are converted from UV to texel coordinates and drawn as
 * transparent lines with bubbles at the hit point. Each Update subtracts the pixels that painting
 * reports as cleared. When the remainder drops below the threshold, the dirt fades and
 * DirtyCleaned is raised once.
 */
using UnityEngine;

public class ToiletDirtyCleaner : MonoBehaviour {
	public GameObject dirtyPart;
	public ParticleSystem bubbleParticle;
	public float uvRepositionTreshold;
	public float fadeOutPercentage ;
	
	private Painting3D painting;
	
	private Vector3 lastUV;
	private bool drawing;
	private bool hasCleanedDirty;
	
	private int remainingPixels;
	private int totalPixels;

	private Texture2D mTexture;
	
	void Start () {
		// The inspector value is in percent. For example, 80 becomes 0.8, and the dirt counts as
		// clean once less than 20% of the counted pixels remain.
		fadeOutPercentage/=100;
		
		painting=dirtyPart.GetComponent<Painting3D>();
		
		drawing=false;
		hasCleanedDirty=false;
		painting.enabled=false;
		
		totalPixels=remainingPixels=0;
		
		Invoke("GetTotalPixels",0.2f);
	}
	
	void Update () {
		if(!hasCleanedDirty){
			CalculateRemainPixels();
		}
	}
	
	void GetTotalPixels(){
		if(painting==null || painting.renderer ==null || painting.renderer.material.mainTexture==null){
			// This retries every 0.2 s until the renderer's main texture exists. OnDraw ignores
			// hits until mTexture is set.
			Invoke("GetTotalPixels",0.2f);
		}else{
			CancelInvoke("GetTotalPixels");
			totalPixels=0;
			mTexture=painting.renderer.material.mainTexture as Texture2D;
			Color[] colorArray =mTexture.GetPixels();
			 for(int i=0;i<colorArray.Length;i++){
			 	// Transparent and pure black pixels are left out of the total. Stamps that touch
			 	// black pixels are also refused by allPixelsInSameLocation.
			 	if(colorArray[i].a>0 && colorArray[i]!=Color.black){
			 		totalPixels++;
			 	}
			 }
			 painting.enabled=true;
			 remainingPixels=totalPixels;
		}
		
	}
	
	public void StartDraw(RaycastHit info){
		Vector3 pos = info.point - transform.position;  
        Vector3 uv = info.textureCoord;  
  
        // A negative u is wrapped into 0..1, for example -0.25 becomes 0.75.
        if(uv.x < 0) uv.x = 1f + uv.x;  
  
        var texel = uv;  
        texel.x *= painting.renderer.sharedMaterial.mainTexture.width;  
        texel.y *= painting.renderer.sharedMaterial.mainTexture.height;  
  
        painting.MoveToTexel(texel);  
  
        lastUV = uv;
	}
	
	public void OnDraw(RaycastHit info) {
		// Nothing is drawn before GetTotalPixels has cached the dirt texture.
		if(hasCleanedDirty || mTexture==null){
			return;
		}
        // See where it hit  
        Vector3 pos = info.point - transform.position;  
        Vector3 uv = info.textureCoord;  
  
        if(uv.x < 0) uv.x = 1f + uv.x;  
  
        var texel = uv;  
        texel.x *= painting.renderer.sharedMaterial.mainTexture.width;  
        texel.y *= painting.renderer.sharedMaterial.mainTexture.height;  
		
		
        if(!drawing){
        	drawing=true;
        }
        
        if(allPixelsInSameLocation(texel)){
        	
	         // Clear or paint the texture it hit  
	        Color color = Color.white;  
	        color.a = 0f;  
	  
	        float delta = Vector3.Distance(uv, lastUV);  
	        float epsilon = 0.00001f;  
	  
	        // Small UV steps are joined with a line. A jump of uvRepositionTreshold or more first
	        // moves the pen so that no line is drawn across the gap.
	        if(delta > epsilon) {  
	            if(delta < uvRepositionTreshold) {  
	                painting.LineToTexel(texel, color, color);  
	            } else {  
	                // This isn't very accurate  
	                painting.MoveToTexel(texel);  
	                painting.LineToTexel(texel, color, color);  
	            }  
	  
	            lastUV = uv;  
	        }  
	        
	        // Draw bubbles
	        DrawBubbles(info);
        }
    }  
    
    private bool allPixelsInSameLocation(Vector3 texel){
    	// The region checked is half the stamp size and starts a further half of that below and
    	// left of the texel. For example, a 64x64 stamp checks 32x32 pixels starting at texel-16.
    	// The region is read from the cached texture mTexture.
    	var stampSize =  new Vector2(painting.stamp.width/2,painting.stamp.height/2);
    	
    	var startPixel = new Vector2(Mathf.FloorToInt(texel.x-stampSize.x/2),Mathf.FloorToInt(texel.y-stampSize.y/2));
    	// Near the edges of the 512x512 area no pixels are checked and the method returns true.
    	if(startPixel.x>0 && startPixel.y>0 && (startPixel.x+stampSize.x)<512 &&(startPixel.y+stampSize.y)<512){
    		var pixels = mTexture.GetPixels((int)startPixel.x,(int)startPixel.y,(int)stampSize.x,(int)stampSize.y);
    		for(int i=0;i<pixels.Length;i++){
   		 		if(pixels[i]==Color.black){
   		 			return false;
   		 		}
   		 	}
    	}
   		 	
   		 
   		 return true;
    }
    
    private void DrawBubbles(RaycastHit info){
    	// Play or Stop is called only when the state changes, so the particle system is not
    	// restarted every frame.
    	if(drawing!=bubbleParticle.isPlaying){
    		if(drawing){
    			bubbleParticle.Play();
    		}else{
    			bubbleParticle.Stop();
    		}
    	}
    	if(drawing){
    		bubbleParticle.transform.position=info.point;
    	}
    }
    
    private void CalculateRemainPixels(){
		var cleanedPixels = painting.GetLastAmountClearedPixels();
    	remainingPixels-=cleanedPixels;
    	
    	// While totalPixels and remainingPixels are both 0, the division gives NaN and the
    	// comparison below is false, so nothing fires before the count exists.
    	var percentage = remainingPixels*1.0f/totalPixels;
    	if(percentage<(1-fadeOutPercentage)){
    		hasCleanedDirty=true;
    		bubbleParticle.Stop();
    		StartFadeAnimation();
    	}
    }
    
    private void StartFadeAnimation(){
    	iTween.FadeTo(dirtyPart.gameObject,0,0.5f);
    	ToiletGameEventManager.OnDirtyCleaned();
    }
    
    public void StopBuble(){
    	// OnDraw sets drawing back to true on the next hit, which restarts the bubbles.
    	drawing=false;
		bubbleParticle.Stop();
    }
}
