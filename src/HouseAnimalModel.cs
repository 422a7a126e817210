/*
 * Applies appearance and animation changes to one animal's mesh. It swaps the main textures of the
 * teeth, body and feet materials and registers and plays clips on this object's Animation
 * component. It reports animation starts through the owning HouseAnimal's DispatchMessage, so
 * listeners such as HouseAnimalSound can react.
 */
using UnityEngine;

public class HouseAnimalModel : MonoBehaviour
{
    public HouseAnimal animal;

    public Material teethMaterial;
    public Texture teethTextureWhite;
    public Texture teethTextureYellow;

    public Material bodyMaterial;
    public Texture bodyDeafultTexture;
    public Texture bodyNakedTexture;
    public Texture bodyPyjamaTexture;
    
    public Material feetMaterial;
    public Texture feetDefaultTexture;
    public Texture feetSlippersTexture;
	
	void Start()
	{
	}
	
	/// <summary>
	/// Routes a message through the owning animal with a null parameter.
	/// </summary>
	public void Dispatch(string message)
	{
        animal.DispatchMessage(message, null);
	}
	
    public void Dispatch(string message, object parameter)
	{
		animal.DispatchMessage(message, parameter);
	}

    public void SetTeethTexture(bool isTeethTextureWhite)
    {
        Texture teethTexture = isTeethTextureWhite ? teethTextureWhite : teethTextureYellow;

        // Changes the material itself, so every renderer using teethMaterial shows the new
        // texture.
        teethMaterial.mainTexture = teethTexture;
    }

    public void SetBodyTexture(Texture bodyTexture)
    {
        // A null texture is ignored, so an unassigned preset such as bodyNakedTexture leaves the
        // current body unchanged.
        if (bodyTexture != null)
        {
            bodyMaterial.mainTexture = bodyTexture;
        }
    }

    public void SetDefaultBodyTexture()
    {
        SetBodyTexture(bodyDeafultTexture);
    }

    public void SetNakedBodyTexture()
    {
        SetBodyTexture(bodyNakedTexture);
    }

    public void SetPyjamaBodyTexture()
    {
        SetBodyTexture(bodyPyjamaTexture);
    }

    public void SetFeetTexture(Texture feetTexture)
    {
        // Does nothing for animals without feetMaterial or feetDefaultTexture.
        if (HasCustomizableFeet())
        {
            feetMaterial.mainTexture = feetTexture;
        }
    }

    public void SetDefaultFeetTexture()
    {
        SetFeetTexture(feetDefaultTexture);
    }

    public void SetSlippersFeetTexture()
    {
        SetFeetTexture(feetSlippersTexture);
    }

    public bool HasCustomizableFeet()
    {
        // the animal has feet appearance to be customized
        bool hasCustomizableFeet = feetMaterial != null && feetDefaultTexture != null;

        return hasCustomizableFeet;
    }

    /// <summary>
    /// The feet step is skipped for animals whose feet are not customizable.
    /// </summary>
    public void ResetAnimalAppearance()
    {
        SetTeethTexture(true);
        SetDefaultBodyTexture();
        SetDefaultFeetTexture();
    }

    public void AddAnimationClip(AnimationClip clip)
    {
        // Registers the clip under its own name, which is the name the play methods expect.
        animation.AddClip(clip, clip.name);
    }

    public void PlayAnimation(string animationName)
    {
        // When the clip is already playing, both the play and the OnAnimalPlayAnimation dispatch
        // are skipped, so linked sounds do not restart.
        if(!IsPlayingAnimation(animationName))
        {
            animation.Play(animationName);

            Dispatch("OnAnimalPlayAnimation", animationName);
        }
    }

    public void SetAnimationToPercentage(string animationName, float percentage)
    {
        AnimationHelper.SetToPercentage(animation, animationName, percentage);
    }

    public void CrossFadeAnimation(string animationName)
    {
        animation.CrossFade(animationName);

        Dispatch("OnAnimalCrossFadeAnimation", animationName);
    }

    public bool IsPlayingAnimation()
    {
        return animation.isPlaying;
    }

    public bool IsPlayingAnimation(string animationName)
    {
        return animation.IsPlaying(animationName);
    }
}
