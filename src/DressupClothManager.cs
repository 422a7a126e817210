/*
 * Manages the draggable clothes in the closet. ToggleClothSet activates the male or female set for
 * the animal's type, then gathers that set's items, listens to them and sizes the animal's
 * reaction table at half the item count. Item collisions follow the closet: on when it opens, off
 * when it closes or the step completes. When an item lands on the animal, it replaces any earlier
 * item of the same type, applies its texture and triggers a reaction. "OnDressedAll" is sent once
 * both clothes and shoes are worn.
 */
using UnityEngine;

public class DressupClothManager : DispatchingMonoBehaviour
{
	public Transform maleCloth;
	public Transform femaleCloth;
	
	private HouseAnimal houseAnimal;
	private DressupDragCloth[] allDragableCloth;
	private DressupDragCloth curCloth;
	private DressupDragCloth curShoes;

	private DressupAnimal animal;
	/// <summary>
	/// Set while an item is being dragged; DressupCloset reads it to ignore its own touches
	/// meanwhile.
	/// </summary>
	private bool isDraggingCloth;
	
	// Use this for initialization
	void Start ()
	{
		animal = UnityObjectHelper.FindObjectByType<DressupAnimal>();
	}

	private void SetupReaction()
	{
		// By default GetComponentsInChildren skips inactive objects, so only the set just
		// activated by ToggleClothSet is collected; ToggleClothSet must therefore run before this.
		allDragableCloth = gameObject.GetComponentsInChildren<DressupDragCloth>();
		for (int i = 0; i < allDragableCloth.Length; i++)
		{
			allDragableCloth[i].AddEventListener(gameObject);
			// Items start untouchable until the closet reports it has opened.
			allDragableCloth[i].ToggleCollision(false);
		}
		// Reaction slots are counted per type, assuming half the items are clothes and half shoes.
		animal.SetupAnimationReaction(allDragableCloth.Length / 2);
	}
	
	public void ToggleClothSet()
	{
		if (animal.GetType() == AnimalType.Raccoon)
		{
			maleCloth.gameObject.SetActive(true);
			femaleCloth.gameObject.SetActive(false);
		}
		else if (animal.GetType() == AnimalType.ElephantFemale)
		{
			maleCloth.gameObject.SetActive(false);
			femaleCloth.gameObject.SetActive(true);
		}
		
		SetupReaction();
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	public void OnClosetOpen()
	{
		for (int i = 0; i < allDragableCloth.Length; i++)
		{
			 allDragableCloth[i].ToggleCollision(true);
		}
	}
	
	public void OnClosetClose()
	{
		for (int i = 0; i < allDragableCloth.Length; i++)
		{
			 allDragableCloth[i].ToggleCollision(false);
		}
	}

	public void OnComplete()
	{
		for (int i = 0; i < allDragableCloth.Length; i++)
		{
			 allDragableCloth[i].ToggleCollision(false);
		}
	}
	
	private void OnAttachToAnimal(DressupDragCloth cloth)
	{
		// Dropping an item ends the cloth drag, so the closet accepts touches again.
		UnityObjectHelper.FindObjectByType<DressupCloset>().ToggleCollision(true);
		isDraggingCloth = false;
		if (cloth.type == DressupDragCloth.DressupClothType.Clothes)
		{
			if (curCloth != null)
			{
				// The previously worn item of this type returns to the closet and becomes visible
				// and touchable again.
				ResetCurCloth(curCloth);
			}
			
			curCloth = cloth;
			animal.SetCloth(curCloth.GetDressTexture());
		} 
		else if (cloth.type == DressupDragCloth.DressupClothType.Shoes)
		{
			if (curShoes != null)
			{
				ResetCurCloth(curShoes);
			}
			
			curShoes = cloth;
			animal.SetShoes(curShoes.GetDressTexture());
		}
		
		AnimationResponseToCloth(cloth);
		
		// Once both slots are filled, this is sent on this and every later attach.
		if (curCloth != null && curShoes != null)
		{
			DispatchMessage("OnDressedAll", null);
		}
	}

	private void ResetCurCloth(DressupDragCloth oldCloth)
	{
		oldCloth.Reset();
	}
	
	/// <summary>
	/// The index passed on is the item's position among items of its own type: for children [C0,
	/// C1, S0, S1], dropping S1 gives 1, because only S0 precedes it among shoes.
	/// </summary>
	private void AnimationResponseToCloth(DressupDragCloth cloth)
	{
		int clothIndex = 0;
		for (int i = 0; i < allDragableCloth.Length; i++)
		{
			if (cloth == allDragableCloth[i])
			{
				animal.ResponseToCloth(clothIndex);
			}
			
			if (allDragableCloth[i].type == cloth.type) 
			{
				clothIndex++;
			}
		}

		if (clothIndex > allDragableCloth.Length / 2)
		{
			clothIndex -= allDragableCloth.Length / 2;
		}
	}

	private void OnDragCloth()
	{
		Debug.Log("drag");
		DressupCloset closet = UnityObjectHelper.FindObjectByType<DressupCloset>();
		closet.ToggleCollision(false);
		isDraggingCloth = true;
	}
	
	private void OnClothMoveBack()
	{
		Debug.Log("moveback");
		
		DressupCloset closet = UnityObjectHelper.FindObjectByType<DressupCloset>();
		closet.ToggleCollision(true);
		isDraggingCloth = false;
	}

	public bool IsDraggingCloth()
	{
		return isDraggingCloth;
	}
}
