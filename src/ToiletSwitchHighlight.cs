/*
 * Makes an object blink by swapping its material's shader between the original and VertexLit every
 * timeInterval seconds while isPlaying is true. StopHighlight restores the original shader and
 * ends the loop.
 */
using UnityEngine;
using System.Collections;

public class ToiletSwitchHighlight : MonoBehaviour {
	public float timeInterval;
	private Shader firstShader;
	private Shader secondShader;
	
	private bool isPlaying;
	
	// Use this for initialization
	void Start () {
		firstShader=gameObject.renderer.material.shader;
		secondShader=Shader.Find("VertexLit");
		
		// Zero is treated as unset and replaced with 0.5 seconds.
		if(timeInterval==0){
			timeInterval=0.5f;
		}
		isPlaying=false;
	}
	
	public void PlayHighlight(){
		isPlaying=true;
		StartCoroutine(OnPlayHighlight());
	}
	
	public void StopHighlight(){
		gameObject.renderer.material.shader=firstShader;
		isPlaying=false;
	}
	
	IEnumerator OnPlayHighlight(){
		// The flag is checked only after each wait. After StopHighlight the loop exits without
		// another swap, so the restored shader stays.
		while(isPlaying){
			if(gameObject.renderer.material.shader==firstShader){
				gameObject.renderer.material.shader=secondShader;
			}else{
				gameObject.renderer.material.shader=firstShader;
			}
			yield return new WaitForSeconds(timeInterval);
		}
	}
}
