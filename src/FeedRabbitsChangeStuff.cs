using UnityEngine;

/// <summary>
/// Routes dragged hay and water bottles into matching slots and reports when each was changed.
/// </summary>
public class FeedRabbitsChangeStuff : MonoBehaviour 
{
    public FeedRabbitsAnimalHand animalHand;
    public FeedRabbitsFeedingRabbits feedingRabbits;
    public Transform handStuffParent;
    public Transform slotsParent;
    public GameObject waterBottlePrefab;
    public AreaSparks bottleSparks;
    public AreaSparks haySparks;

    private FeedRabbitsStuff selectedStuff;
    private Vector3 starEffectPos;

    /// <summary>
    /// Set only when an object was found and shown.
    /// </summary>
    private StuffType lastShowStuff;

    //If bottle changed -> the proper food is eaten.
    //If hay changed -> the proper food is eaten
    //These two property inform other classes(editor class)
    //We have 2 foods to feed the rabbits,
    //To avoid the case that only one rabbit will eat the proper food
    //we need both changed to allow to feedingRabbits for another check.
    private bool bottleChanged;
    private bool hayChanged;

    public StuffType LastShowStuff
    {
        get { return this.lastShowStuff; }
    }

    public bool BottleChanged 
    {
        get { return this.bottleChanged; }
    }

    public bool HayChanged
    {
        get { return this.hayChanged; }
    }

    public void ShowStuff(StuffType type)
    {
        GameObject availableStuff = GetAvailableStuff(type);

        // if get the first stuff null, we will check the food is package? if the food is package,
        // that's mean we only one food now
        if (availableStuff == null)
        {
            // With no spare package, the hand shows again what it holds; if it holds nothing, it
            // is logged below.
            if (type == StuffType.Package && animalHand.HasObject())
            {
                animalHand.Show(animalHand.GetHandInObject());
            }
            else
            {
                Debug.Log("can not find available stuff: " + type.ToString());
            }

        }
        else
        {
            // Calls the lookup again; a water bottle with none free gets a second bottle here.
            animalHand.Show(GetAvailableStuff(type), Vector3.zero);
            lastShowStuff = type;
        }

                
    }

    public void MovePackageBack()
    {
        animalHand.MoveHandBack();
    }

    // Use this for initialization
    void Awake()
    {
        FeedRabbitsStuff[] stuffArray = handStuffParent.GetComponentsInChildren<FeedRabbitsStuff>();

        foreach (FeedRabbitsStuff stuff in stuffArray)
        {
            //Skip package and food
            if (stuff.type == StuffType.Food || stuff.type == StuffType.Package)
            {
                continue;
            }

            FeedRabbitsDrag drag = stuff.gameObject.GetComponent<FeedRabbitsDrag>();
            drag.AddEventListener(gameObject);
        }

        selectedStuff = null;
    }

    // Get the available stuffs from drag game object, we will not confuse if 2 hay in the scene
    private GameObject GetAvailableStuff(StuffType type)
    {
        FeedRabbitsStuff[] stuffArray = handStuffParent.GetComponentsInChildren<FeedRabbitsStuff>();

        foreach(FeedRabbitsStuff stuff in stuffArray)
        {
            if(stuff.type == type && stuff.IsAvailable)
            {
                return stuff.gameObject;
            }
        }

        // Water bottles never run out: a new one is spawned when none is free.
        if(type == StuffType.WaterBottle)
        {
            //Cast needed because Instantiate returns Object
            GameObject bottle = Instantiate(waterBottlePrefab) as GameObject;

            bottle.transform.parent = handStuffParent;
            // Placed far along x inside the parent, out of view until the hand shows it.
            bottle.transform.localPosition = new Vector3(100, 0, 0);

            FeedRabbitsDrag drag = bottle.GetComponent<FeedRabbitsDrag>();
            drag.AddEventListener(gameObject);
            return bottle;
        }

        return null;
    }

    //Message Received methods
    //-------------------------------------------
    //Dragging
    //-------------------------------------------
    private void OnDragStart(Object sender)
    {
        FeedRabbitsDrag drag = sender as FeedRabbitsDrag;
        // drag is used before the null check below, so a sender that is not a FeedRabbitsDrag
        // throws here.
        selectedStuff = drag.gameObject.GetComponent<FeedRabbitsStuff>();

        if(drag != null && animalHand.GetHandInObject() != null 
            && selectedStuff.type == animalHand.GetHandInObject().GetComponent<FeedRabbitsStuff>().type)
        {
            animalHand.Take();      
        }

        // Old stuff of this type is hidden at drag start, even if the drop later misses the slot.
        RemoveOldStuff(selectedStuff.type);
    }

    private void RemoveOldStuff(StuffType type)
    {
        FeedRabbitsSlot[] slotsArray = slotsParent.GetComponentsInChildren<FeedRabbitsSlot>();

        foreach(FeedRabbitsSlot slot in slotsArray)
        {
            //If the types are the same, then remove the object that exists in the slot before
            if(slot.type == type)
            {
                // Deactivates every stuff child in the first matching slot only.
                for(int i = 0; i < slot.transform.childCount; i ++)
                {
                    if(slot.transform.GetChild(i).gameObject.GetComponent<FeedRabbitsStuff>() != null)
                    {
                        slot.transform.GetChild(i).gameObject.SetActive(false);
                    }
                }
                break;
            }
        }
    }

    private void OnDragEnd()
    {
        // A drop with no selection, or after a successful placement, is ignored.
        if (!selectedStuff) return;

        Ray ray = Camera.mainCamera.ScreenPointToRay(FeedRabbitsCommon.GetTouchPosition());
        RaycastHit hit;
        FeedRabbitsSlot[] slotsArray = slotsParent.GetComponentsInChildren<FeedRabbitsSlot>();

        foreach(FeedRabbitsSlot slot in slotsArray)
        {
            // The slot must be hit and take the same type; otherwise the object stays where it was
            // dropped.
            if(slot.changeCollider.Raycast(ray, out hit, Mathf.Infinity)
                && slot.type == selectedStuff.type)
            {
                MoveSeletedStuffToSlot(slot.transform);
                //no use, just to make sure we won't use it after this
                selectedStuff = null;
                return;
            }
        }
        
    }

    private void MoveSeletedStuffToSlot(Transform parent)
    {
        //It's tricky for avoiding OnDragEnd
        selectedStuff.gameObject.GetComponent<FeedRabbitsDrag>().enabled = false;
        selectedStuff.gameObject.transform.parent = parent;

        iTweenParams par = new iTweenParams();
        // isLocal with no position set means the move goes toward the new parent's local origin.
        par.isLocal = true;
        par.time = 0.5f;
        par.onCompleteTarget = gameObject;
        // The moved object is passed to the completion handler as its sender.
        par.onCompleteParams = selectedStuff.gameObject;
        selectedStuff.gameObject.collider.enabled = false;
        if(selectedStuff.type == StuffType.Hay)
        {          
            par.onComplete = "OnHayMovedToSlot";
            // Hay scale grows to one over the same half second as the move.
            ScaleHay(selectedStuff.gameObject, 0.5f);
        }
        else if(selectedStuff.type == StuffType.WaterBottle)
        {
            par.onComplete = "OnWaterBottleMovedToSlot";
            FeedRabbitsWaterBottleSlot bottleSlot = parent.gameObject.GetComponent<FeedRabbitsWaterBottleSlot>();
            FeedRasbbitsWaterBottle bottle = selectedStuff.gameObject.GetComponent<FeedRasbbitsWaterBottle>();
            //Workaround to make the bubble collider available
            //see FeedRabbitsWaterBottleSlot.AttachBubbleColliderPlane
            bottleSlot.AttachBubbleColliderPlane(bottle.GetBubblePlane());
            
            //Set the water bottle to suit the slot
            bottle.SetBubble(bottleSlot.bubbles);
        }

        iTween.MoveTo(selectedStuff.gameObject, par.ToHash());
    }

    private void ScaleHay(GameObject hay, float duration)
    {
        iTweenParams par = new iTweenParams();
        par.isLocal = true;
        par.time = duration;
        par.scale = Vector3.one;
        iTween.ScaleTo(hay, par.ToHash());
    }

    private void OnHayMovedToSlot(Object sender)
    {
        GameObject hay = sender as GameObject;
        hay.collider.enabled = true;
        // Puts the hay on the Ground layer once it sits in the slot.
        hay.layer = LayerMask.NameToLayer("Ground");
        //Set the shader to light probes
        hay.GetComponent<FeedRabbitsHay>().SetShader("obbetor/Light Probes/Opaque");
        hay.GetComponent<FeedRabbitsHay>().SetShaderColor(new Color(1, 1, 1, 1));
        hayChanged = true;
        haySparks.StartSparks();
        feedingRabbits.SetRabbitWantedToHay();
    }

    private void OnWaterBottleMovedToSlot(Object sender)
    {
        GameObject bottle = sender as GameObject;
       
        //Set the shader to light probes
        bottle.GetComponent<FeedRasbbitsWaterBottle>().SetShader("obbetor/Light Probes/TransparentProbe");
        bottleChanged = true;
        bottleSparks.StartSparks();
        feedingRabbits.SetRabbitWantedToWaterBottle();
    }
}
