/*
 * Thinking cloud that fades its sprites and scales them together. Showing fades them to white
 * while they grow from quarter size. Hiding fades them to transparent and scales them to one.
 * Start hides the cloud at once with zero-length tweens.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FindKeyThinkingCloud : MonoBehaviour {
	private List<tk2dSprite> cloudSprites;
	private Transform cloudSpritesTransform;

	private void Start() {
		cloudSpritesTransform = transform.FindChild("Sprites");
		cloudSprites = new List<tk2dSprite>(GetComponentsInChildren<tk2dSprite>());

		ToggleCloudVisibility(false, true);
	}

	public void ShowCloud() {
		ToggleCloudVisibility(true, false);
	}

	public void HideCloud() {
		ToggleCloudVisibility(false, false);
	}

	private void ToggleCloudVisibility(bool isVisible, bool isImmediately) {
		const float FadeTime = 0.5f;

		Color color = isVisible ? Color.white : new Color(1, 1, 1, 0);
		Hashtable hashParams = new Hashtable();
		hashParams.Add("color", color);
		hashParams.Add("time", isImmediately ? 0 : FadeTime);
		hashParams.Add("easetype", isVisible ? iTween.EaseType.easeOutCubic : iTween.EaseType.easeInCubic);

		// One Hashtable is shared by every sprite's tween, so all of them get the same colour and
		// timing.
		cloudSprites.ForEach(sprite => iTween.ColorTo(sprite.gameObject, hashParams));
		ToggleCloudScale(isVisible, isImmediately);
	}

	private void ToggleCloudScale(bool isVisible, bool isImmediately) {
		const float FadeTime = 0.5f;

		iTweenParams hash = new iTweenParams();
		hash.scale = isVisible ? new Vector3(0.25f, 0.25f, 1) : Vector3.one;
		hash.time = isImmediately ? 0 : FadeTime;
		hash.isLocal = true;
		hash.easeType = isVisible ? iTween.EaseType.easeOutCubic : iTween.EaseType.easeInCubic;

		if (isVisible) {
			// ScaleFrom starts at 0.25 and grows back to the current scale, which hiding has left
			// at one.
			iTween.ScaleFrom(cloudSpritesTransform.gameObject, hash.ToHash());
		}
		else {
			iTween.ScaleTo(cloudSpritesTransform.gameObject, hash.ToHash());
		}
	}
}
