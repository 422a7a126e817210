/*
 * Drives the alpha of one thinking cloud's sprite. The cloud starts fully transparent in Start.
 * SetAlpha always resets the colour to white with the given alpha. FadeInCloud tweens from the
 * current alpha to 1 over one second, calling SetAlpha on each update and then sending
 * OnFadeInCompleted to this object.
 */
using UnityEngine;

public class SetClockCloudsBehaviour : DispatchingMonoBehaviour {
	
	public enum CloudsType {
		SmallCloud, MediumCloud, LargeCloud
	};
	
	
	public CloudsType type;
	private tk2dSprite sprite;
	
	void Start () {
		sprite = GetComponentInChildren<tk2dSprite>();
		SetAlpha(0);
	}
	
	void Update () {
	}

	public void SetAlpha (float alpha) {
		sprite.color = new Color(1, 1, 1, alpha);
	}

	public void FadeInCloud () {
		iTweenParams tweenParams = new iTweenParams();
		tweenParams.from = sprite.color.a;
		tweenParams.to = 1;
		tweenParams.time = 1;
		tweenParams.onUpdate = "SetAlpha";
		tweenParams.onUpdateTarget = this.gameObject;
		tweenParams.onComplete = "OnFadeInCompleted";
		tweenParams.onCompleteTarget = this.gameObject;
	
		iTween.ValueTo(this.gameObject, tweenParams.ToHash());
	}
}
