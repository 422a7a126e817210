/*
 * Sorts clothes into white and colored baskets. Each dragged cloth is tested with a touch ray
 * against the basket colliders, which are enabled only around that test. A cloth dropped on its
 * own type's basket is reparented into the slot, moved to a stacked position and has its Drag
 * disabled. Otherwise it slides back and the animal shakes its head. Update shakes the remaining
 * clothes as a hint every 3 s once one or two remain; any drag start restarts the wait.
 */
using UnityEngine;

public class LaundrySortingClothes : MonoBehaviour 
{
    public GameObject whiteClothesParent;
    public GameObject colorClothesParent;
    public Transform whiteBasketSlot;
    public Transform colorBasketSlot;
    public GameObject whiteBasketParent;
    public GameObject colorBasketParent;
    public AudioSource pickUpAudioSource;
    public AudioSource clothInAudioSource;

	private Drag curSelectedClothDrag;
    /// <summary>
    /// Z of the last cloth placed in each basket. Each new cloth goes 0.05 lower, and a lower z (as
    /// with the -10 used while dragging) places it in front.
    /// </summary>
    private float lastWhiteBasketClothZ;
    private float lastColorBasketClothZ;
    private int numOfSortedWhiteCloth;
    private int numOfSortedColoredCloth;
    /// <summary>
    /// Counts up from -3 toward 0; reaching 0 triggers a hint shake.
    /// </summary>
    private float accShakingTime;

    public void StartSortingClothes()
    {
        EnableBasketCollider(false);
        EnableDragging(true);
    }

    /// <summary>
    /// True when no Drag under either parent is enabled, including when the parents hold no
    /// clothes. Because Awake disables every drag, it also returns true before StartSortingClothes
    /// is called.
    /// </summary>
    public bool IsSortingClothesFinished()
    {
        foreach(Drag drag in whiteClothesParent.GetComponentsInChildren<Drag>())
        {
            if (drag.enabled)
            {
                return false;
            }
        }
        foreach (Drag drag in colorClothesParent.GetComponentsInChildren<Drag>())
        {
            if (drag.enabled)
            {
                return false;
            }
        }
        return true;
    }

    private void Awake()
    {
        // Stacking starts at each slot's own z. Dragging stays off until StartSortingClothes.
        lastWhiteBasketClothZ = whiteBasketSlot.transform.position.z;
        lastColorBasketClothZ = colorBasketSlot.transform.position.z;
        numOfSortedWhiteCloth = 0;
        numOfSortedColoredCloth = 0;
        EnableDragging(false);
    }

	private void Start() 
	{
        foreach (Drag drag in whiteClothesParent.GetComponentsInChildren<Drag>())
        {
            drag.AddEventListener(this.gameObject);
        }
        foreach (Drag drag in colorClothesParent.GetComponentsInChildren<Drag>())
        {
            drag.AddEventListener(this.gameObject);
        }
        curSelectedClothDrag = null;
        accShakingTime = -3f;
    }

    private void Update()
    {
        // The count drops as sorted clothes are reparented into basket slots. Example: with two
        // clothes left, the first shake comes 3 s after the last pickup, then one every 3 s.
        if (GetUnsortedClothCount() <= 2 && GetUnsortedClothCount() > 0)
        {
            accShakingTime += Time.deltaTime;
            if (accShakingTime >= 0)
            {
                // Subtracting 3 rather than zeroing keeps the extra time from the frame, so the
                // interval does not stretch.
                accShakingTime -= 3;
                ShakeUnsortedCloth(whiteClothesParent);
                ShakeUnsortedCloth(colorClothesParent);
            }
        }
    }

    private void EnableBasketCollider(bool enable)
    {
        colorBasketParent.collider.enabled = enable;
        whiteBasketParent.collider.enabled = enable;
    }

    #region Drag Handler
    private void OnDragStart(Object sender)
	{
        // Keeps the baskets out of the way while dragging; OnDragEnd enables them only for its
        // raycasts.
        EnableBasketCollider(false);
        curSelectedClothDrag = (sender as Drag);
        Vector3 draggingPos = curSelectedClothDrag.transform.position;
        draggingPos.z = -10;
        curSelectedClothDrag.transform.position = draggingPos;
        PlayPickUpSound();
        accShakingTime = -3f;
	}

    private void PlayPickUpSound()
    {
        if (pickUpAudioSource.clip != null)
        {
            pickUpAudioSource.Play();
        }
    }
    
	private void OnDragEnd()
	{
        EnableBasketCollider(true);
        Ray ray = Camera.mainCamera.ScreenPointToRay(LaundryCommon.GetTouchPosition());
        RaycastHit hitInfo;
        ClothType type = curSelectedClothDrag.gameObject.GetComponent<LaundryClothInfo>().type;
        HouseAnimal animal = UnityObjectHelper.FindObjectByType<HouseAnimal>();
        // The basket must be hit and the cloth's type must match. Dropping a white cloth on the
        // colored basket falls through to the return branch.
        if (whiteBasketParent.collider.Raycast(ray, out hitInfo, float.PositiveInfinity) && type == ClothType.White)
        {
            curSelectedClothDrag.gameObject.transform.parent = whiteBasketSlot.transform;
            MoveClothToTarget(GetNextWhiteBasketClothPosition());
            // A disabled Drag marks the cloth as sorted for IsSortingClothesFinished.
            curSelectedClothDrag.enabled = false;
            curSelectedClothDrag = null;
            PlayAnimation("GentleSmile");
        }
        else if (colorBasketParent.collider.Raycast(ray, out hitInfo, float.PositiveInfinity) && type == ClothType.Colored)
        {
            curSelectedClothDrag.gameObject.transform.parent = colorBasketSlot.transform;
            MoveClothToTarget(GetNextColoredBasketClothPosition());
            curSelectedClothDrag.enabled = false;
            curSelectedClothDrag = null;
            PlayAnimation("GentleSmile");
        }
        else
        {
            MoveClothBack();
            PlayAnimation("ShakeHead");
        }
        EnableBasketCollider(false);
	}

    private void PlayAnimation(string name)
    {
        HouseAnimal animal = UnityObjectHelper.FindObjectByType<HouseAnimal>();
        if (!animal.IsPlayingAnimation(name))
        {
            animal.CrossFadeAnimation(name);
        }
    }

	/// <summary>
	/// Returns the cloth in 0.3 s with no callback; its Drag stays enabled, so it can be picked
	/// again at once.
	/// </summary>
	private void MoveClothBack()
	{
        iTweenParams param = new iTweenParams();
        param.position = curSelectedClothDrag.gameObject.GetComponent<LaundryClothInfo>().originalPos;
        param.time = 0.3f;
        iTween.MoveTo(curSelectedClothDrag.gameObject, param.ToHash());
	}

    private void MoveClothToTarget(Vector3 pos)
    {
        iTweenParams param = new iTweenParams();
        param.position = pos;
        // Uses a speed of 30 units per second rather than a time, so the duration grows with the
        // distance to the basket.
        param.speed = 30f;
        param.onCompleteTarget = this.gameObject;
        param.onComplete = "OnMovedToTargetPosition";
        iTween.MoveTo(curSelectedClothDrag.gameObject, param.ToHash());
    }

    private void OnMovedToTargetPosition()
    {
        PlayClothInSound();
    }

    private void PlayClothInSound()
    {
        if (clothInAudioSource.clip != null)
        {
            clothInAudioSource.Play();
        }
    }
    #endregion
    #region Basket Slot & Cloth Position
    /// <summary>
    /// Example: the third white cloth (two already sorted) lands 0.06 above the slot, at slot z −
    /// 0.15, with up to 0.1 of random x offset.
    /// </summary>
    private Vector3 GetNextWhiteBasketClothPosition()
    {
        Vector3 unitPos = whiteBasketSlot.transform.position;
        unitPos.z = GetAvailableWhiteBasketClothZ();
        unitPos.x += Random.Range(-0.1f, 0.1f);
        unitPos.y += numOfSortedWhiteCloth * 0.03f;
        numOfSortedWhiteCloth++;
        return unitPos;
    }
    
    private Vector3 GetNextColoredBasketClothPosition()
    {
        Vector3 unitPos = colorBasketSlot.transform.position;
        unitPos.z = GetAvailableColorBasketClothZ();
        unitPos.x += Random.Range(-0.1f, 0.1f);
        unitPos.y += numOfSortedColoredCloth * 0.03f;
        numOfSortedColoredCloth++;
        return unitPos;
    }

    private float GetAvailableWhiteBasketClothZ()
    {
        lastWhiteBasketClothZ -= 0.05f;
        return lastWhiteBasketClothZ;
    }

    private float GetAvailableColorBasketClothZ()
    {
        lastColorBasketClothZ -= 0.05f;
        return lastColorBasketClothZ;
    }
#endregion
    private void EnableDragging(bool enable)
    {
        foreach (Drag drag in whiteClothesParent.GetComponentsInChildren<Drag>())
        {
            drag.enabled = enable;
        }
        foreach (Drag drag in colorClothesParent.GetComponentsInChildren<Drag>())
        {
            drag.enabled = enable;
        }
    }

    /// <summary>
    /// Counts only the clothes still under the original parents; sorted ones have been moved under
    /// the slots.
    /// </summary>
    private int GetUnsortedClothCount()
    {
        return whiteClothesParent.transform.childCount + colorClothesParent.transform.childCount;
    }

    private void ShakeUnsortedCloth(GameObject clothParent)
    {
        // Skips the shake if an iTween is still running on the parent, so shakes never stack.
        if (clothParent.GetComponent<iTween>() != null)
        {
            return;
        }
        iTweenParams param = new iTweenParams();
        param.speed = 0.1f;
        param.amount = new Vector3(0.02f, 0.01f, 0f);
        param.time = 0.5f;
        param.easeType = iTween.EaseType.easeInOutSine;
        param.name = "ShakeUnsortedCloth";
        iTween.ShakePosition(clothParent, param.ToHash());
    }
}
