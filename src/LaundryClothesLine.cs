/*
 * Runs the clothes line: it moves the rope in and out, decides whether the front cloth in either
 * basket can still be hung, and steps through the line parts. curLinePart starts at Part1 in
 * Awake. StartMove slides the rope right, tilts the clips of the part just filled and then
 * advances to the part whose type is one higher. The hanging checks combine the free clips of the
 * current part with the cloth nearest the front in each basket. Clip animations are looked up by
 * their LaundryClipColliderInfo within the current part only.
 */
using UnityEngine;

public class LaundryClothesLine : MonoBehaviour 
{
    public GameObject whiteClothesParent;
    public GameObject coloredClothesParent;
    public Transform ropeOringinalPos;
    public AudioSource ropeMovingAudioSource;

    /// <summary>
    /// Distance in world units added to the rope's x each time StartMove runs.
    /// </summary>
    public float movingRightDistance = 1024f;

    LaundryLinePart curLinePart;

    //Finish Callback;
    GameObject finishCallTarget;
    string finishCallFuncName;

    public void Appear()
    {
        iTweenParams param = new iTweenParams();
        param.time = 1.2f;
        param.easeType = iTween.EaseType.easeOutElastic;
        param.position = ropeOringinalPos.position;
        iTween.MoveTo(gameObject, param.ToHash());
    }

    public void Disappear(GameObject callTarget, string callFuncName)
    {
        finishCallTarget = callTarget;
        finishCallFuncName = callFuncName;
        iTweenParams param = new iTweenParams();
        param.time = 1.2f;
        param.easeType = iTween.EaseType.linear;
        // Rises 1.5 units from wherever the rope is now; OnRopeDisappeared relays the stored
        // callback once the tween ends.
        param.position = gameObject.transform.position + Vector3.up * 1.5f;
        param.onCompleteTarget = gameObject;
        param.onComplete = "OnRopeDisappeared";
        iTween.MoveTo(gameObject, param.ToHash());
    }

    void OnRopeDisappeared()
    {
        finishCallTarget.SendMessage(finishCallFuncName);
    }

    public LaundryLinePart CurrentLinePart()
    {
        return curLinePart;
    }

    public bool CanHangClothes()
    {
        // A clip kind is usable only if it has a free clip and a front cloth of the same kind is
        // waiting; for example, free single clips with a double cloth at the front of both baskets
        // make this branch false.
        if (curLinePart.singleClips.HasAvailableClip() && HasSingleClothesUnhanged())
        {
            return true;
        }
        if (curLinePart.doubleClips.HasAvailableClip() && HasDoubleClothesUnhanged())
        {
            return true;
        }
        return false;
    }

    public bool AllClothesHanged()
    {
        // A non-null front cloth is always either single or not, so this is true only when neither
        // parent has any LaundryClothInfo left.
        return !HasSingleClothesUnhanged() && !HasDoubleClothesUnhanged();
    }

    public void StartMove(GameObject callTarget, string callFuncName)
    {
        MoveToRight(callTarget, callFuncName);
        // The tilt must apply to the part just filled, so it runs before curLinePart advances; the
        // slide to the right, started just before, runs alongside it.
        RotateClothes();
        LaundryLinePartType newType = (curLinePart.type + 1);
        // GetLinePart returns null when no child part has the next type.
        curLinePart = GetLinePart(newType);
    }

    public void PlayClipAnimation(LaundryClipColliderInfo clip, string name)
    {
        // Dispatches on the enum value's name: names containing Double animate the neighbour
        // clips, names containing Single animate the clip itself, and any other value does
        // nothing.
        if (clip.ToString().Contains("Double"))
        {
            PlayDoubleClipAnimation(GetClip(clip), name);
        }
        else if (clip.ToString().Contains("Single"))
        {
            PlaySingleClipAnimation(GetClip(clip), name);
        }
    }

    void Awake()
    {
        curLinePart = GetLinePart(LaundryLinePartType.Part1);
    }

    void RotateClothes()
    {
        //Rotate the clothes
        LaundryDoubleCollidersConnection[] connections = curLinePart.gameObject.GetComponentsInChildren<LaundryDoubleCollidersConnection>();
        foreach (LaundryDoubleCollidersConnection connection in connections)
        {
            iTweenParams param = new iTweenParams();
            param.isLocal = true;
            param.rotation = connection.gameObject.transform.localRotation.eulerAngles;
            // Keeps the local x and y angles and tilts only z, to 10 degrees over 0.15 seconds.
            param.rotation.z = 10;
            param.time = 0.15f;
            iTween.RotateTo(connection.gameObject, param.ToHash());
        }
    }

    void PlayDoubleClipAnimation(LaundryDoubleCollidersConnection clip, string animName)
    {
        // A double clip's animation plays on its previous and next neighbour clips, not on the
        // clip itself.
        clip.previousCollider.gameObject.GetComponent<LaundryDoubleCollidersConnection>().PlayClipAnimation(animName);
        clip.nextCollider.gameObject.GetComponent<LaundryDoubleCollidersConnection>().PlayClipAnimation(animName);
    }

    void PlaySingleClipAnimation(LaundryDoubleCollidersConnection clip, string animName)
    {
        clip.PlayClipAnimation(animName);
    }

    LaundryDoubleCollidersConnection GetClip(LaundryClipColliderInfo clipInfo)
    {
        LaundryDoubleCollidersConnection[] connections = curLinePart.gameObject.GetComponentsInChildren<LaundryDoubleCollidersConnection>();
        foreach (LaundryDoubleCollidersConnection connection in connections)
        {
            if (connection.clipColliderInfo == clipInfo)
            {
                return connection;
            }
        }

        // Null when no clip in the current part matches.
        return null;
    }

    void MoveToRight(GameObject callTarget, string callFuncName)
    {
        PlayRopeMovingSound();
        iTweenParams param = new iTweenParams();
        param.position = transform.position;
        // The move is relative to the current x, so each call adds movingRightDistance again (1024
        // by default).
        param.position.x += movingRightDistance;
        param.time = 1;
        param.onCompleteTarget = callTarget;
        param.onComplete = callFuncName;
        iTween.MoveTo(gameObject, param.ToHash());
    }

    bool HasSingleClothesUnhanged()
    {
        LaundryClothInfo clothInfo = GetFrontWhiteClothInBasket();
        if (clothInfo != null && clothInfo.isSingle)
        {
            return true;
        }
        clothInfo = GetFrontColoredClothInBasket();
        if (clothInfo != null && clothInfo.isSingle)
        {
            return true;
        }
        return false;
    }

    bool HasDoubleClothesUnhanged()
    {
        LaundryClothInfo clothInfo = GetFrontWhiteClothInBasket();
        if (clothInfo != null && !clothInfo.isSingle)
        {
            return true;
        }
        clothInfo = GetFrontColoredClothInBasket();
        if (clothInfo != null && !clothInfo.isSingle)
        {
            return true;
        }
        return false;
    }

    LaundryClothInfo GetFrontWhiteClothInBasket()
    {
        LaundryClothInfo frontWhiteCloth = null;
        LaundryClothInfo[] infos = whiteClothesParent.GetComponentsInChildren<LaundryClothInfo>();
        foreach (LaundryClothInfo info in infos)
        {
            if (frontWhiteCloth == null)
            {
                frontWhiteCloth = info;
            }
            else
            {
                // Keeps the cloth with the lowest z; for example, clothes at z 0.3, 0.1 and 0.2
                // give the 0.1 one, and on equal z the earlier one stays. An empty parent gives
                // null.
                if (frontWhiteCloth.gameObject.transform.position.z > info.gameObject.transform.position.z)
                {
                    frontWhiteCloth = info;
                }
            }
        }
        return frontWhiteCloth;
    }

    LaundryClothInfo GetFrontColoredClothInBasket()
    {
        LaundryClothInfo frontColoredCloth = null;
        LaundryClothInfo[] infos = coloredClothesParent.GetComponentsInChildren<LaundryClothInfo>();
        foreach (LaundryClothInfo info in infos)
        {
            if (frontColoredCloth == null)
            {
                frontColoredCloth = info;
            }
            else
            {
                // Same lowest-z rule as for the white basket.
                if (frontColoredCloth.gameObject.transform.position.z > info.gameObject.transform.position.z)
                {
                    frontColoredCloth = info;
                }
            }
        }

        return frontColoredCloth;
    }

    /// <summary>
    /// Searches the rope's child parts and returns the first part with the given type, or null.
    /// </summary>
    LaundryLinePart GetLinePart(LaundryLinePartType type)
    {
        LaundryLinePart[] parts = gameObject.GetComponentsInChildren<LaundryLinePart>();
        foreach (LaundryLinePart part in parts)
        {
            if (part.type == type)
            {
                return part;
            }
        }
        return null;
    }

    void PlayRopeMovingSound()
    {
        if (ropeMovingAudioSource.clip != null)
        {
            ropeMovingAudioSource.Play();
        }
    }
}
