/*
 * Takes over the scene's HouseAnimal, parents it to this object, and then moves this object back
 * and forth between animalStayingPosition and a spot 3 units to one side. Two negative countdowns
 * in Update drive the loop: reaching the hole starts a 5-second stay, and leaving starts a
 * 6-second wait. When a countdown expires, it starts the next iTween move, and that move's
 * completion callback restarts the other countdown.
 */
using UnityEngine;

public class FeedRabbitsAnimal : MonoBehaviour 
{
    public Transform animalStayingPosition;

    private HouseAnimal houseAnimal;
    private HouseAnimalEyes houseAnimalEyes;

    private float animalStayingTime;
    private float animalWaitingTime;

    //This function must called by execution order
    public void PrepareAnimal()
    {
        houseAnimal = UnityObjectHelper.FindObjectByType<HouseAnimal>();
        houseAnimalEyes = UnityObjectHelper.FindObjectByType<HouseAnimalEyes>();
        houseAnimal.gameObject.SendMessage("OnSetShaderForLightProbes");
        // With the animal parented at an identity local transform, every tween applied to this
        // object moves the animal as well.
        houseAnimal.transform.parent = transform;
        houseAnimal.transform.localPosition = Vector3.zero;
        houseAnimal.transform.localRotation = Quaternion.identity;
        houseAnimal.transform.localScale = Vector3.one;
        houseAnimal.PlayAnimation("Idle");
        SetAnimalPosition();
        // Arms a 3-second countdown; Update starts the first move to the hole once this value
        // climbs to 0.
        animalWaitingTime = -3f;
    }

    private void SetAnimalPosition()
    {
        // This is the height of the left eye bone above the animal's origin, and lowering the
        // animal by it puts the eye at this object's height. Example: with the eye at y 1.2 and
        // the origin at 0.2, the distance is 1.0, so the origin goes 1.0 below this object.
        float distance = houseAnimalEyes.leftEyeBone.position.y - houseAnimal.transform.position.y;
        Debug.Log("height distance: " + distance);

        Vector3 newPos = transform.position;
        newPos.y -= distance;
        houseAnimal.transform.position = newPos;
    }

	void Start () 
    {
        animalStayingTime = 0;
        animalWaitingTime = 0;
	}
	
	void Update () 
    {
        // a negative time counts up to 0, then the next move starts
        if (animalStayingTime < 0)
        {
            // Example: starting at -5 with 0.02-second frames, the value reaches 0 after about 250
            // frames, and MoveAnimalAway then fires once because the value is no longer negative.
            animalStayingTime += Time.deltaTime;
            if (animalStayingTime >= 0)
            {
                MoveAnimalAway();
            }
        }

        if(animalWaitingTime < 0)
        {
            animalWaitingTime += Time.deltaTime;
            if(animalWaitingTime >= 0)
            {
                MoveAnimalToHole();     
            }
        }
	}

   

    private void MoveAnimalToHole()
    {
        iTweenParams par = new iTweenParams();
        par.easeType = iTween.EaseType.easeInOutBack;
        par.time = 1f;
        par.position = animalStayingPosition.position;
        par.onComplete = "OnMovedToHole";
        par.onCompleteTarget = this.gameObject;
        iTween.MoveTo(this.gameObject, par.ToHash());
    }

    private void MoveAnimalAway()
    {
        iTweenParams par = new iTweenParams();
        par.time = 1f;
        par.easeType = iTween.EaseType.easeInOutBack;
        Vector3 newPosition = animalStayingPosition.position;
        // The sign of a random value in -1 to 1 picks the side, so the animal leaves 3 units to
        // the right or left of the hole.
        newPosition.x += Random.Range(-1f, 1f) > 0 ? 3f : -3f;

        par.position = newPosition;
        // iTween calls the completion callback by name on onCompleteTarget, so this string must
        // match OnMoedAway exactly as it is spelled.
        par.onComplete = "OnMoedAway";
        par.onCompleteTarget = this.gameObject;
        iTween.MoveTo(this.gameObject, par.ToHash());
    }


    /// <summary>
    /// Starts the 5-second stay at the hole, which Update counts down.
    /// </summary>
    private void OnMovedToHole()
    {
        animalStayingTime = -5;
    }

    private void OnMoedAway()
    {
        animalWaitingTime = -6;
    }
}
