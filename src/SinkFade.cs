/*
 * Fades a skinned mesh by setting _OverallAlpha on its shared material. Awake sets the alpha to 0.
 * Play(alpha, time) interpolates linearly in Update from the current alpha to the target over the
 * given number of seconds.
 */
using UnityEngine;

public class SinkFade : MonoBehaviour {
	private Color curColor = Color.white;
	private float targetAlpha;
	private float fadeTime;

	private float accFadingTime;

	private SkinnedMeshRenderer targetRenderer;
	private Color[] meshColors;

	private float originalAlpha;

	void Awake()
	{
		targetAlpha = 0f;
		fadeTime = 0f;
		targetRenderer = gameObject.GetComponent<SkinnedMeshRenderer>();
		if (targetRenderer == null)
		{
			Debug.Log("cann not find skinnedMeshRenderer in :" + gameObject.name);
		}
		
		meshColors = targetRenderer.sharedMesh.colors;
		curColor.a = 0f;
		SetColor();
	}
	public void Play(float alpha, float fadingTime)
	{
		originalAlpha = curColor.a;
		targetAlpha = alpha;
		fadeTime = fadingTime;
		accFadingTime = -fadeTime;
	}

	void Update()
	{
		if (accFadingTime < 0f)
		{
			accFadingTime += Time.deltaTime;
			if (accFadingTime > 0f)
			{
				accFadingTime = 0f;
			}
			// t runs from 0 to 1; with fadeTime 0.5, t is 0.5 after 0.25 s, halfway between the
			// two alphas.
			float t = (accFadingTime + fadeTime)/fadeTime;
			curColor.a = originalAlpha * (1f - t) + targetAlpha * t;
			SetColor();
		}

	}

	void SetColor()
	{
		targetRenderer.sharedMaterial.SetFloat("_OverallAlpha", curColor.a);
	}
}
