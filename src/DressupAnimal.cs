/*
 * Sets up the animal for the dress-up scene and drives its reactions. PrepareAnimal must run
 * first: it takes the scene's HouseAnimal, parents it here, loads its clips, dresses it in its
 * default clothes and starts Idle, and every other method works through that animal.
 * SetupAnimationReaction then maps each clothing slot index to a reaction clip, and
 * ResponseToCloth plays that clip. The closet's movement drives the animal's horizontal slide.
 * Completion messages from the animal return it to Idle only when they match the clip that is
 * current.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DressupAnimal : DispatchingMonoBehaviour
{
	public Transform originalPosition;
	public Transform tranferPosition;
	/// <summary>
	/// Reaction clips indexed by the values stored in reactionAnimationIndex; the elephant array is
	/// used for every type that is not a raccoon.
	/// </summary>
	public AnimationClip[] racconAnimation;
	public AnimationClip[] elephantAnimation;
	public Texture racconDefaultCloth;
	public Texture racconDefaultShoes;
	public Texture elephantDefaultCloth;
	public Texture elephantDefaultShoes;
	public Transform RaccoonShadow;
	public Transform ElephantShadow;
	private HouseAnimal houseAnimal;
	/// <summary>
	/// Reaction clip now playing, or null while idle; the completion handlers compare against it
	/// before resetting.
	/// </summary>
	private AnimationClip curAnimation;
	/// <summary>
	/// Maps a per-type clothing index to a clip index; filled by SetupAnimationReaction and read by
	/// ResponseToCloth.
	/// </summary>
	private int[] reactionAnimationIndex;

	private void Start()
	{
		curAnimation = null;
	}
	
	public void PrepareAnimal()
	{
		houseAnimal = UnityObjectHelper.FindObjectByType<HouseAnimal>();
		houseAnimal.AddEventListener(gameObject);
		// Parenting with identity local transform makes the animal follow this object exactly, so
		// OnClosetDrag and the iTween moves carry it along.
		houseAnimal.transform.parent = transform;
		houseAnimal.transform.localPosition = Vector3.zero;
		houseAnimal.transform.localRotation = Quaternion.identity;
		houseAnimal.transform.localScale = Vector3.one;
		List<AnimationClip> animations = UnityObjectHelper.FindObjectByType<HouseAnimalAnimationsHolder>().GetAnimationsForAnimal(houseAnimal.animalType);
		houseAnimal.AddAnimationClips(animations);
		PrepareAnimalCloth();
		houseAnimal.PlayAnimation("Idle");
	}

	private void PrepareAnimalCloth()
	{
		if (houseAnimal.animalType == AnimalType.Raccoon)
		{
			SetCloth(racconDefaultCloth);
			SetShoes(racconDefaultShoes);
			SetShadow(RaccoonShadow);
		} else if (houseAnimal.animalType == AnimalType.ElephantFemale)
		{
			SetCloth(elephantDefaultCloth);
			SetShoes(elephantDefaultShoes);
			SetShadow(ElephantShadow);
		}

	}
	
	private void OnDestroy()
	{
		// Undoes the clothing textures applied during dress-up.
		houseAnimal.ResetAnimalAppearance();
	}

	public AnimalType GetType()
	{
		return houseAnimal.animalType;
	}

	public void OnClosetOpen()
	{
		iTween.MoveTo(gameObject, tranferPosition.position, 0.5f);
	}
	
	public void OnClosetClose()
	{
		iTween.MoveTo(gameObject, originalPosition.position, 0.5f);
	}	
	
	/// <summary>
	/// Linear interpolation between the two anchors on x only; for example, original x 0, transfer
	/// x 4 and offset 0.5 give x 2, while y and z keep their current values.
	/// </summary>
	public void OnClosetDrag(float closetPositionOffset)
	{
		Vector3 p = transform.position;
		p.x = (tranferPosition.position.x - originalPosition.position.x) * closetPositionOffset + originalPosition.position.x;
		transform.position = p;
	}

	public void SetCloth(Texture clothTexture)
	{
		houseAnimal.ShowBodyCustom(clothTexture);
	}

	public void SetShoes(Texture shoesTexture)
	{
		houseAnimal.ShowFeetCustom(shoesTexture);
	}

	public void OnComplete()
	{
		houseAnimal.CrossFadeAnimation("DressupDelighted");
	}
	
	/// <summary>
	/// When the chosen clip is already playing, Idle is played first and the clip is cross-faded
	/// again, so it visibly restarts; otherwise it becomes the new current clip. For a type that is
	/// neither raccoon nor elephant, animation stays equal to curAnimation.
	/// </summary>
	public void ResponseToCloth(int clothIndex)
	{
		int animationIndex = reactionAnimationIndex[clothIndex];
		AnimationClip animation = curAnimation;
		if (houseAnimal.animalType == AnimalType.Raccoon)
		{
			animation = racconAnimation[animationIndex];
		} else if (houseAnimal.animalType == AnimalType.ElephantFemale)
		{
			animation = elephantAnimation[animationIndex];
		}
		
		if (animation == curAnimation)
		{
			houseAnimal.PlayAnimation("Idle");
			houseAnimal.CrossFadeAnimation(curAnimation.name);
		}
		else
		{
			houseAnimal.CrossFadeAnimation(animation.name);
			curAnimation = animation;
		}
	}

	/// <summary>
	/// The first slots get distinct clips from a shuffled list of clip indices, and any slots
	/// beyond the clip count get a random clip. For example, 3 clips and 5 slots could give
	/// [2,0,1,r,r], where each r is any of 0 to 2.
	/// </summary>
	public void SetupAnimationReaction(int totalClothCount)
	{
		reactionAnimationIndex = new int[totalClothCount];

		int animationClipCount;
		if (houseAnimal.animalType == AnimalType.Raccoon)
		{
			animationClipCount = racconAnimation.Length;
		}
		else
		{
			animationClipCount = elephantAnimation.Length;
		}

		List<int> randomIndex = new List<int>();
		for (int i = 0; i < animationClipCount; i++)
		{
			randomIndex.Add(i);
		}
		
		//randomize
		for (int i = 0; i < randomIndex.Count; i++)
		{
			// Swaps each position with a random position anywhere in the list, so the list stays a
			// permutation of 0 to count-1.
			int swapIndex = UnityEngine.Random.Range(0, randomIndex.Count);
			int temp = randomIndex[i];
			randomIndex[i] = randomIndex[swapIndex];
			randomIndex[swapIndex] = temp;
		}
		
		for (int i = 0; i < reactionAnimationIndex.Length; i++)
		{
			if (i < randomIndex.Count)
			{
				reactionAnimationIndex[i] = randomIndex[i];
			}
			else
			{
				reactionAnimationIndex[i] = UnityEngine.Random.Range(0, animationClipCount);
			}
		}
	}
	
	private void OnCuriousCompleted()
	{
		// Only the matching current clip resets to Idle, so a completion event from a clip that
		// has since been replaced is ignored.
		if (curAnimation != null && curAnimation.name.Contains("Curious"))
		{
			ResetToIdle();
		}
	}
	
	private void OnDelightedCompleted()
	{
		ResetToIdle();
	}
	
	private void OnNotThatGoodCompleted()
	{
		if (curAnimation != null && curAnimation.name.Contains("NotThatGood"))
		{
			ResetToIdle();
		}
	}
	
	private void OnGentleSmileCompleted()
	{
		if (curAnimation != null && curAnimation.name.Contains("GentleSmile"))
		{
			ResetToIdle();
		}
	}

	private void ResetToIdle()
	{
		houseAnimal.CrossFadeAnimation("Idle");
		curAnimation = null;
	}

	private void SetShadow(Transform shadowTransform)
	{
		// Turns on the first MeshRenderer found under the chosen shadow, so each animal type shows
		// its own shadow.
		MeshRenderer childRenderer = shadowTransform.GetComponentInChildren<MeshRenderer>();
		childRenderer.enabled = true;
	}
}
