/*
 * Holds the parts of an animal model used by the teeth step. ShowTeeth swaps the teeth material's
 * texture between the white and yellow textures. Dispatch sends a bare message name with no
 * payload. PlayAnimation and PlayMouthWaterParticles start the named clip and the mouth-water
 * particle system.
 */
using UnityEngine;

public class TeethAnimalModel : DispatchingMonoBehaviour {

	public Material teethMaterial;
	public Texture teethTextureWhite;
	public Texture teethTextureYellow;
	
	public ParticleSystem mouthWaterParticles;
	
	public void Dispatch(string message) {
		DispatchMessage(message, null);
	}
	
	public void PlayAnimation(string animationName) {
		animation.Play(animationName);
	}
	
	public void ShowTeeth (bool teethWhite) {
		teethMaterial.mainTexture = (teethWhite) ? teethTextureWhite : teethTextureYellow;
	}
	
	public void PlayMouthWaterParticles () {
		mouthWaterParticles.Play();
	}
}
