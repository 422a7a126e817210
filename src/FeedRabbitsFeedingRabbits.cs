/*
 * Turns finished drags into rabbit actions. It listens to the drag components under rabbitsParent
 * and foodParent, and OnDragStart records which kind of object is moving. OnDragEnd casts a ray
 * from the release point: food dropped on a free rabbit is grabbed, and a rabbit dropped on a hay
 * or water bottle slot sleeps or drinks. Update serves pending requests for hay or wind by giving
 * the job to the first rabbit in Waiting.
 */
using UnityEngine;

/*
 * 喂小兔子的逻辑
 */
public class FeedRabbitsFeedingRabbits : MonoBehaviour
{
	public FeedRabbitsAnimalHand animalHand;
	public FeedRabbitsChangeStuff changeStuff;
	public FeedRabbitsFan fan;
	public Transform rabbitsParent;
	public Transform foodParent;
	public Transform slotsParent;
	public FeedRabbitsHaySlot	haySlot;
	public Transform	waterBottlePoint;

	private PhysicDrag3d selectedRabbitDrag;
	private FeedRabbitsDrag selectedFoodDrag;
	private bool rabbitWantedToHay;
	private bool rabbitWantedToWaterBottle;
	private bool rabbitWantedToEnjoyWind;

	private int ateFoodCount;
	private bool foodHasBeenTaken;

	/// <summary>
	/// Becomes true after two successful handoffs in HandleDragEndFood, that is after the second
	/// GrabFood call; drops on a busy rabbit don't count.
	/// </summary>
	public bool AllFoodFeed()
	{
		return (ateFoodCount >= 2);
	}

	public void SetRabbitWantedToHay()
	{
		rabbitWantedToHay = true;
	}

	public void SetRabbitWantedToWaterBottle()
	{
		rabbitWantedToWaterBottle = true;
	}

	public void SetRabbitWantedToEnjoyFan()
	{
		rabbitWantedToEnjoyWind = true;
	}

	/// <summary>
	/// Drops any pending wind request and returns each rabbit still in EnjoyWind to Waiting; the
	/// fan calls this when it is switched off.
	/// </summary>
	public void HandleFanOff()
	{
		rabbitWantedToEnjoyWind = false;

		FeedRabbitsRabbit[] rabbits = rabbitsParent.GetComponentsInChildren<FeedRabbitsRabbit>();

		foreach(FeedRabbitsRabbit r in rabbits)
		{
			if(r.GetCurrentStateType() == FeedRabbitsRabbitStateType.EnjoyWind)
			{
				r.ChangeState(new FeedRabbitsRabbitStateWaiting());
			}
		}
	}

	void Start () 
	{
		PhysicDrag3d[] rabbitDrags = rabbitsParent.gameObject.GetComponentsInChildren<PhysicDrag3d>();
		foreach(PhysicDrag3d d in rabbitDrags)
		{
			d.AddEventListener(gameObject);
		}

		FeedRabbitsDrag[] foodDrags = foodParent.gameObject.GetComponentsInChildren<FeedRabbitsDrag>();
		foreach (FeedRabbitsDrag d in foodDrags)
		{
			d.AddEventListener(gameObject);
		}
		
		selectedRabbitDrag = null;
		selectedFoodDrag = null;
		ateFoodCount = 0;
		rabbitWantedToHay = false;
		rabbitWantedToWaterBottle = false;
		rabbitWantedToEnjoyWind = false;
	}
	
	void Update () 
	{
		// A hay request stays pending across frames until some rabbit is in Waiting; the first one
		// found is sent to sleep on haySlot.
		if(rabbitWantedToHay)
		{
			FeedRabbitsRabbit rabbit = FindIdleRabbit();

			if(null != rabbit)
			{
				rabbitWantedToHay = false;
				rabbit.GoToSleep(haySlot);
			}
		}
		
		if(rabbitWantedToWaterBottle)
		{
			FeedRabbitsRabbit rabbit = FindIdleRabbit();
			
			if(null != rabbit)
			{
				rabbitWantedToWaterBottle = false;
			}
		}

		if(rabbitWantedToEnjoyWind)
		{
			if(fan.IsOn)
			{
				RabbitEnjoyWind();
			}
			else
			{
				rabbitWantedToEnjoyWind = false;
			}
		}
	}

	private void RabbitEnjoyWind()
	{
		FeedRabbitsRabbit[] rabbits = rabbitsParent.GetComponentsInChildren<FeedRabbitsRabbit>();
		
		foreach(FeedRabbitsRabbit r in rabbits)
		{
			FeedRabbitsRabbit rabbit = FindIdleRabbit();
			
			if(null != rabbit)
			{
				rabbitWantedToEnjoyWind = false;
				FeedRabbitsRabbitStateEnjoyWind state = new FeedRabbitsRabbitStateEnjoyWind();
				state.SetWindDir(new Vector3(1f, 0f, 1f));
				rabbit.ChangeState(state);
			}
		}
	}

	private FeedRabbitsRabbit FindIdleRabbit()
	{
		// Returns the first rabbit in child order whose state is Waiting, or null when none is
		// waiting or there are no rabbits.
		FeedRabbitsRabbit[] rabbits = rabbitsParent.GetComponentsInChildren<FeedRabbitsRabbit>();
		
		foreach(FeedRabbitsRabbit r in rabbits)
		{
			if(r.GetCurrentStateType() == FeedRabbitsRabbitStateType.Waiting)
			{
				return r;
			}
		}
		
		return null;
	}

	private void OnDragStart(UnityEngine.Object sender)
	{
		selectedRabbitDrag = sender as PhysicDrag3d;
		selectedFoodDrag = sender as FeedRabbitsDrag;

		if(null != selectedFoodDrag)
		{
			selectedFoodDrag.gameObject.GetComponent<FeedRabbitsFood>().State = FeedRabbitsFoodState.OnTheGround;
			selectedFoodDrag.gameObject.GetComponent<FeedRabbitsFood>().SetKinematic(false);

			// When this drag took the last food in hand and food was the stuff shown last, the
			// hand takes; nothing shown resets foodHasBeenTaken, so this runs at most once.
			if(CheckIfAllFoodTaken() && changeStuff.LastShowStuff == StuffType.Food && !foodHasBeenTaken)
			{
				animalHand.Take();
				foodHasBeenTaken = true;
			}
		}

		if(null != selectedRabbitDrag)
		{
			selectedRabbitDrag.gameObject.GetComponent<FeedRabbitsRabbit>().ChangeState(new FeedRabbitsRabbitStateDragged());
		}
	}

	public bool CheckIfAllFoodTaken()
	{
		// Starts true, so with no food children every food counts as taken;
		// GetComponentsInChildren skips inactive objects, so food disabled by Hide is not counted.
		bool allFoodTaken = true;
		FeedRabbitsFood[] foods = foodParent.GetComponentsInChildren<FeedRabbitsFood>();
		
		foreach(FeedRabbitsFood f in foods)
		{
			if(f.State == FeedRabbitsFoodState.InHand)
			{
				allFoodTaken = false;
				break;
			}
		}

		return allFoodTaken;
	}
	
	private void OnDragEnd()
	{
		if(null != selectedFoodDrag)
		{
			HandleDragEndFood();
		}
		else if (null != selectedRabbitDrag)
		{
			HandleDragEndRabbit();
		}

		selectedFoodDrag = null;
		selectedRabbitDrag = null;
	}

	private void HandleDragEndFood()
	{
		Vector3 touchPosition = FeedRabbitsCommon.GetTouchPosition();
		Ray touchRay = Camera.mainCamera.ScreenPointToRay(touchPosition);
		RaycastHit hitInfo;
		bool handled = false;
		
		Collider[] rabbitColliders = rabbitsParent.GetComponentsInChildren<Collider>();
		// The first rabbit collider the ray hits decides the result: a rabbit that is drinking,
		// eating or moving ends the search without taking the food.
		foreach(Collider c in rabbitColliders)
		{
			if(c.Raycast(touchRay, out hitInfo, Mathf.Infinity))
			{
				FeedRabbitsRabbit rabbit = c.gameObject.GetComponent<FeedRabbitsRabbit>();

				if(rabbit.GetCurrentStateType() == FeedRabbitsRabbitStateType.Drinking
				   || rabbit.GetCurrentStateType() == FeedRabbitsRabbitStateType.Eating
				   || rabbit.GetCurrentStateType() == FeedRabbitsRabbitStateType.Moving)
				{
					break;
				}
				else
				{
					handled = true;
					rabbit.GrabFood(selectedFoodDrag.gameObject);
					ateFoodCount ++;
					break;
				}
			}
		}

		// Food that no rabbit took is left non-kinematic, so physics drops it until it lands.
		if(!handled)
		{
			if(null != selectedFoodDrag)
			{
				selectedFoodDrag.gameObject.GetComponent<FeedRabbitsFood>().SetKinematic(false);
			}
		}
	}

	private void HandleDragEndRabbit()
	{
		Vector3 touchPosition = FeedRabbitsCommon.GetTouchPosition();
		Ray touchRay = Camera.mainCamera.ScreenPointToRay(touchPosition);
		RaycastHit hitInfo;
		bool handled = false;

		BoxCollider[] slotColliders = slotsParent.GetComponentsInChildren<BoxCollider>();
		foreach(BoxCollider c in slotColliders)
		{
			// Only the first hit box that carries a FeedRabbitsSlot is handled; the outer break
			// ends the loop whatever the slot type.
			if(c.Raycast(touchRay, out hitInfo, Mathf.Infinity))
			{
				FeedRabbitsSlot slot = c.gameObject.GetComponent<FeedRabbitsSlot>();
				
				if(null != slot)
				{
					switch (slot.type)
					{
					case StuffType.Hay:
						handled = HandleCollideWithHay(c.gameObject.GetComponentInChildren<FeedRabbitsHay>());
						break;
						
					case StuffType.WaterBottle:
						handled = HandleCollideWithWaterBottle(c.gameObject.GetComponentInChildren<FeedRasbbitsWaterBottle>());
						break;
						
					default:
						break;
					}
					
					break;
				}
			}
		}

		FeedRabbitsRabbit rabbit = selectedRabbitDrag.gameObject.GetComponent<FeedRabbitsRabbit>();
		rabbit.SetKinematic(false);

		// An unhandled drop puts the rabbit back into Waiting only if IsInGround reports true;
		// otherwise it keeps its current state.
		if(!handled)
		{
			if(rabbit.IsInGround())
			{
				selectedRabbitDrag.gameObject.GetComponent<FeedRabbitsRabbit>().ChangeState(new FeedRabbitsRabbitStateWaiting());
			}
		}
	}

	private bool HandleCollideWithHay(FeedRabbitsHay hay)
	{
		bool handled = false;

		// If the hay is not available and all food is taken, changeStuff shows hay and the drop
		// counts as unhandled.
		if(hay.IsAvailable)
		{
			handled = true;
			selectedRabbitDrag.GetComponent<FeedRabbitsRabbit>().GoToSleep(haySlot);
		}
		else if(CheckIfAllFoodTaken())
		{
			changeStuff.ShowStuff(StuffType.Hay);
		}

		return handled;
	}

	private bool HandleCollideWithWaterBottle(FeedRasbbitsWaterBottle waterBottle)
	{
		if(null == waterBottle)
		{
			return false;
		}

		bool handled = false;
		
		// A drinkable bottle sends the rabbit to waterBottlePoint and records it on the bottle; an
		// empty bottle brings the water bottle stuff in only after all food is taken.
		if(waterBottle.CanDrink())
		{
			handled = true;
			selectedRabbitDrag.GetComponent<FeedRabbitsRabbit>().GoToDrink(waterBottlePoint.position);
			waterBottle.SetCurrentDrinkingRabbit(selectedRabbitDrag.GetComponent<FeedRabbitsRabbit>());
		}
		else if(CheckIfAllFoodTaken() && waterBottle.IsEmpty())
		{
			changeStuff.ShowStuff(StuffType.WaterBottle);
		}
		
		return handled;
	}
}
