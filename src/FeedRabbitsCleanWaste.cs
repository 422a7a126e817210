/*
 * Lets the player drag waste items under wasteParent into the package or back to where they
 * started. At drag start, if feedingRabbits reports all food taken, changeStuff shows the package
 * in the hand. On release, a ray from the touch point decides the outcome: a hit on the package
 * collider reparents the waste to packagePoint and tweens it in, and a miss tweens it back. In
 * both outcomes the package is sent back, when all food is taken, either right away or after the
 * tween into the package finishes.
 */
using UnityEngine;

public class FeedRabbitsCleanWaste : MonoBehaviour 
{
    public FeedRabbitsChangeStuff changeStuff;
    public FeedRabbitsFeedingRabbits feedingRabbits;
    public Transform wasteParent;
    public FeedRabbitsStuff package;
    public AudioSource pickUpWasteAudioSource;
    public float speed = 1.0f;

    private FeedRabbitsDrag curDrag;

    public bool AllWasteCleaned()
    {
        // This searches below this object rather than below wasteParent, and returns true only
        // when no active FeedRabbitsWaste component is found there.
        return gameObject.GetComponentsInChildren<FeedRabbitsWaste>().Length > 0 ? false : true;
    }
    // Use this for initialization
    void Start()
    {
        FeedRabbitsDrag[] wasteArray = wasteParent.GetComponentsInChildren<FeedRabbitsDrag>();

        foreach(FeedRabbitsDrag drag in wasteArray)
        {
            // Registers this object with every drag under wasteParent so that the OnDragStart and
            // OnDragEnd handlers below can receive their events.
            drag.AddEventListener(gameObject);
        }

        curDrag = null;
    }

    //Message Received methods
    //-------------------------------------------
    //Dragging
    //-------------------------------------------
    private void OnDragStart(Object sender)
    {
        curDrag = sender as  FeedRabbitsDrag;

        if(feedingRabbits.CheckIfAllFoodTaken())
        {
            changeStuff.ShowStuff(StuffType.Package);
        }
    }

 
    private void OnDragEnd()
    {
        Ray ray = Camera.mainCamera.ScreenPointToRay(FeedRabbitsCommon.GetTouchPosition());
        RaycastHit hit;

        //If dragging stops when the dragged wase is over the packge, then put it in the package, otherwise throw it out
        if (package.collider.Raycast(ray, out hit, Mathf.Infinity))
        {
            // curDrag comes from OnDragStart, and the dragged object must carry a FeedRabbitsWaste
            // component for either move.
            MoveWasteToPackage(curDrag.gameObject.GetComponent<FeedRabbitsWaste>());
        }
        else
        {
            MoveWasteBack(curDrag.gameObject.GetComponent<FeedRabbitsWaste>());
        }
    }

    private void MoveWasteBack(FeedRabbitsWaste waste)
    {
        if (feedingRabbits.CheckIfAllFoodTaken())
        {
            changeStuff.MovePackageBack();
        }
        iTweenParams par = new iTweenParams();
        par.position = waste.OriginalPosition;
        par.time = 0.4f;
        iTween.MoveTo(waste.gameObject, par.ToHash());
    }

    private void MoveWasteToPackage(FeedRabbitsWaste waste)
    {
        waste.gameObject.transform.parent = package.packagePoint;
        iTweenParams par = new iTweenParams();
        par.isLocal = true;
        Vector3 destination = Vector3.zero;
        // Example: a draw of 0.13 sends the waste to (0.13, 0, 0) local to packagePoint, so pieces
        // spread across 0.4 units instead of stacking.
        destination.x = Random.Range(-0.2f, 0.2f);
        par.position = destination;
        // Using speed instead of time makes the tween's duration grow with the distance to the
        // package.
        par.speed = speed;
        par.onCompleteTarget = gameObject;
        par.onComplete = "OnWasteMovedToPackage";
        iTween.MoveTo(waste.gameObject, par.ToHash());
    }

    private void OnWasteMovedToPackage()
    {
        // This runs only after the waste has arrived, so the hand takes the package back already
        // holding it.
        if (feedingRabbits.CheckIfAllFoodTaken())
        {
            changeStuff.MovePackageBack();
        }
    }

    private void PlaySound()
    {
        if (pickUpWasteAudioSource.clip != null)
        {
            pickUpWasteAudioSource.Play();
        }
    }
}
