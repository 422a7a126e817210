/*
 * Acts as the front for one animal character: it holds the rig's bone and attachment-point
 * transforms, set in the inspector, and forwards appearance and animation calls to its
 * HouseAnimalModel. Left and right public getters for each bone share one private selector that
 * takes a bool. The local-position getters convert a bone's world position into this object's
 * space. The collider toggles switch the body collider on this object and, separately, the
 * collider on the mouth object.
 */
using UnityEngine;
using System.Collections.Generic;

public class HouseAnimal : DispatchingMonoBehaviour
{
	public AnimalType animalType;
	/// <summary>
	/// Receives every appearance and animation call below, so it must be assigned before any Show,
	/// Play or AddAnimationClips call.
	/// </summary>
	public HouseAnimalModel animalModel;
    public HouseAnimalSound animalSound;
	
	public Transform head;
	/// <summary>
	/// Besides giving a position, this object also carries the collider that the mouth collider
	/// toggles switch.
	/// </summary>
	public Transform mouth;
	
	public Transform clavicleLeft;
	public Transform clavicleRight;
	public Transform upperArmLeft;
	public Transform upperArmRight;
	public Transform foreArmLeft;
	public Transform foreArmRight;
	public Transform handLeft;
	public Transform handRight;
	
	public Transform handPointLeft;
	public Transform handPointRight;
	
	public Transform handMoppingPointLeft;
	public Transform handMoppingPointRight;
	
	public Transform footLeft;
	public Transform footRight;
	
	public Transform thinkingCloudPoint;
	public Transform lawnMowerPoint;

	void Start()
	{		
	}
    
    /// <summary>
    /// Looked up on each call rather than cached, so it returns null when this object has no
    /// HouseAnimalEyes component.
    /// </summary>
    public HouseAnimalEyes GetEyes()
    {
        return GetComponent<HouseAnimalEyes>();
    }
	
    /// <summary>
    /// Passes true, which the model maps to teethTextureWhite; ShowTeethYellow passes false for the
    /// yellow texture.
    /// </summary>
    public void ShowTeethWhite()
    {
        animalModel.SetTeethTexture(true);
    }
   
    public void ShowTeethYellow()
    {
        animalModel.SetTeethTexture(false);
    }
	
	public void ShowBodyNaked()
	{
		animalModel.SetNakedBodyTexture();
	}
	
	public void ShowBodyDefault()
	{
		animalModel.SetDefaultBodyTexture();
	}

    public void ShowBodyPyjama()
    {
        animalModel.SetPyjamaBodyTexture();
    }

    /// <summary>
    /// The model ignores a null texture and keeps the current body texture.
    /// </summary>
    public void ShowBodyCustom(Texture customBodyTexture)
    {
        animalModel.SetBodyTexture(customBodyTexture);
    }

	public void ShowFeetDefault()
	{
		animalModel.SetDefaultFeetTexture();
	}

    public void ShowFeetSlippers()
    {
        animalModel.SetSlippersFeetTexture();
    }

    /// <summary>
    /// Has no effect on animals whose model lacks a feet material or default feet texture, as
    /// HasCustomizableFeet reports.
    /// </summary>
    public void ShowFeetCustom(Texture customFeetTexture)
    {
        animalModel.SetFeetTexture(customFeetTexture);
    }

    public bool HasCustomizableFeet()
    {
        bool hasCustomizableFeet = animalModel.HasCustomizableFeet();

        return hasCustomizableFeet;
    }

    /// <summary>
    /// The model restores white teeth, the default body and the default feet textures.
    /// </summary>
    public void ResetAnimalAppearance()
    {
        animalModel.ResetAnimalAppearance();
    }
	
    public void AddAnimationClips(AnimationClip clip)
    {
        animalModel.AddAnimationClip(clip);
    }

    /// <summary>
    /// Forwards the clips in list order. The model registers each clip under the clip's own name,
    /// which is the name PlayAnimation and CrossFadeAnimation later take.
    /// </summary>
    public void AddAnimationClips(List<AnimationClip> clips)
    {
        clips.ForEach(clip =>
        {
            animalModel.AddAnimationClip(clip);
        });
    }

    /// <summary>
    /// The model ignores this while the named animation is already playing, so repeated calls do
    /// not restart it or dispatch again.
    /// </summary>
    public void PlayAnimation(string animationName)
    {
        animalModel.PlayAnimation(animationName);    
    }

    public void SetAnimationToPercentage(string animationName, float percentage)
    {
        animalModel.SetAnimationToPercentage(animationName, percentage);
    }

    /// <summary>
    /// Unlike PlayAnimation, the model crossfades and dispatches OnAnimalCrossFadeAnimation even
    /// when the clip is already playing.
    /// </summary>
    public void CrossFadeAnimation(string animationName)
    {
        animalModel.CrossFadeAnimation(animationName);
    }

    public bool IsPlayingAnimation()
    {
        return animalModel.IsPlayingAnimation();
    }

    public bool IsPlayingAnimation(string animationName)
    {
        return animalModel.IsPlayingAnimation(animationName);
    }

    public Transform GetHead()
    {
        return head;
    }

    /// <summary>
    /// Example: a head 1 unit straight above this object's origin, with no rotation or scale, gives
    /// (0, 1, 0) wherever the animal stands in the world.
    /// </summary>
    public Vector3 GetHeadLocalPosition()
    {
        Vector3 headLocalPosition = transform.InverseTransformPoint(head.position);

        return headLocalPosition;
    }

    public Transform GetMouth()
    {
        return mouth;
    }

    public Vector3 GetMouthLocalPosition()
    {
        Vector3 mouthLocalPosition = transform.InverseTransformPoint(mouth.position);

        return mouthLocalPosition;
    }

    public Transform GetClavicleLeft()
    {
        return GetClavicle(true);
    }

    public Transform GetClavicleRight()
    {
        return GetClavicle(false);
    }

    /// <summary>
    /// true returns the left bone and false the right one; every paired selector below follows the
    /// same pattern.
    /// </summary>
    private Transform GetClavicle(bool isLeft)
    {
        Transform clavicle = isLeft ? clavicleLeft : clavicleRight;

        return clavicle;
    }

    public Transform GetUpperArmLeft()
    {
        return GetUpperArm(true);
    }

    public Transform GetUpperArmRight()
    {
        return GetUpperArm(false);
    }

    private Transform GetUpperArm(bool isLeft)
    {
        Transform upperArm = isLeft ? upperArmLeft : upperArmRight;
        
        return upperArm;
    }

    public Transform GetForeArmLeft()
    {
        return GetForeArm(true);
    }

    public Transform GetForeArmRight()
    {
        return GetForeArm(false);
    }

    private Transform GetForeArm(bool isLeft)
    {
        Transform foreArm = isLeft ? foreArmLeft : foreArmRight;

        return foreArm;
    }

    public Transform GetHandLeft()
    {
        return GetHand(true);
    }

    public Transform GetHandRight()
    {
        return GetHand(false);
    }

    private Transform GetHand(bool isLeft)
    {
        Transform hand = isLeft ? handLeft : handRight;

        return hand;
    }

	public Transform GetHandPointLeft()
	{
		return GetHandPoint(true);
	}
	
	public Transform GetHandPointRight()
	{
		return GetHandPoint(false);
	}
	
	private Transform GetHandPoint(bool isLeft)
	{
		Transform handPoint = isLeft ? handPointLeft : handPointRight;
		
		return handPoint;
	}
	
	public Transform GetHandMoppingPointLeft()
	{
		return GetHandMoppingPoint(true);
	}
	
	public Transform GetHandMoppinhPointRight()
	{
		return GetHandMoppingPoint(false);
	}
	
	private Transform GetHandMoppingPoint(bool isLeft)
	{
		Transform handMoppingPoint = isLeft ? handMoppingPointLeft : handMoppingPointRight;
		
		return handMoppingPoint;
	}
	
	public Transform GetFootLeft()
	{
		return GetFoot(true);
	}
	
	public Transform GetFootRight()
	{
		return GetFoot(false);
	}
	
	private Transform GetFoot(bool isLeft)
	{
		Transform foot = isLeft ? footLeft : footRight;
		
		return foot;
	}
	
	public Transform GetThinkingCloudPoint()
	{
		return thinkingCloudPoint;
	}
	
	public Transform GetLawnMowerPoint()
	{
		return lawnMowerPoint;
	}

    public void EnableAnimalCollider()
    {
        ToggleAnimalCollider(true);
    }

    public void DisableAnimalCollider()
    {
        ToggleAnimalCollider(false);
    }

    /// <summary>
    /// Requires a Collider component on this object itself.
    /// </summary>
    private void ToggleAnimalCollider(bool isEnabled)
    {
        collider.enabled = isEnabled;
    }

    public void EnableAnimalMouthCollider()
    {
        ToggleAnimalMouthCollider(true);
    }

    public void DisableAnimalMouthCollider()
    {
        ToggleAnimalMouthCollider(false);
    }
    
    /// <summary>
    /// Acts on the collider of the mouth transform's object, independent of the body collider.
    /// </summary>
    private void ToggleAnimalMouthCollider(bool isEnabled)
    {
        mouth.collider.enabled = isEnabled;
    }
}
