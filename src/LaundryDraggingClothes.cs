/*
 * Runs the drag steps of the laundry: dirty piles go from the baskets into the washing machine,
 * and clean piles go from the machine into the basket of their colour. SetClothes must run first;
 * it reparents the dirty piles into the basket slots so each pile drags as one object. Start
 * registers this object on the clean piles' Drag. A StartDragging call opens a round and stores
 * the finish callback, and OnDragStart and OnDragEnd act only while canStartDragging is set. A
 * successful drop marks the pile as dragged and switches off every pile's Drag; once the tween
 * ends, it plays a sound and sends the callback. A failed drop tweens the pile back.
 */
using UnityEngine;

public class LaundryDraggingClothes : MonoBehaviour 
{
    public Transform step1WhiteClothes;
    public Transform step1ColorClothes;
    public GameObject cleanWhiteClothesParent;
    public GameObject cleanColoredClothedParent;

    public Transform whiteBasketSlot;
    public Transform coloredBasketSlot;
    public Transform washingMachineSlot;

    public BoxCollider washingMachineCollider;
    public BoxCollider whiteBasketColllider;
    public BoxCollider coloredBasketCollider;

    public AudioSource dirtyClothInAudioSource;
    public AudioSource pickUpAudioSource;
    public AudioSource wetClothInAudioSource;

    Drag selectedClothesDrag;

    GameObject finishDraggingCallTarget;
    string finishDraggingCallFuncName;
    /// <summary>
    /// DisableDragging clears only this flag; the Drag components stay as they are, and OnDragStart
    /// and OnDragEnd then return without acting.
    /// </summary>
    bool canStartDragging;

    GameObject dirtyWhiteClothesParent;
    GameObject dirtyColoredClothedParent;

    public void SetClothes()
    {
        //White Clothes
        dirtyWhiteClothesParent = step1WhiteClothes.gameObject;
        dirtyWhiteClothesParent.transform.parent = whiteBasketSlot;
        dirtyWhiteClothesParent.transform.localPosition = Vector3.zero;
        Drag[] whiteDrags = dirtyWhiteClothesParent.GetComponentsInChildren<Drag>();
        // The search includes the parent itself, so every Drag and collider in the pile is
        // switched off first and only the parent's are turned back on, which makes the pile move
        // as one.
        foreach (Drag drag in whiteDrags)
        {
            drag.gameObject.collider.enabled = false;
            drag.enabled = false;
        }
        dirtyWhiteClothesParent.GetComponent<Drag>().enabled = true;
        dirtyWhiteClothesParent.collider.enabled = true;
        dirtyWhiteClothesParent.GetComponent<Drag>().AddEventListener(gameObject);


        //Colored Clothes
        dirtyColoredClothedParent = step1ColorClothes.gameObject;
        dirtyColoredClothedParent.transform.parent = coloredBasketSlot;
        dirtyColoredClothedParent.transform.localPosition = Vector3.zero;
        Drag[] coloredDrags = dirtyColoredClothedParent.GetComponentsInChildren<Drag>();
        foreach (Drag drag in coloredDrags)
        {
            drag.gameObject.collider.enabled = false;
            drag.enabled = false;
        }
        dirtyColoredClothedParent.GetComponent<Drag>().enabled = true;
        dirtyColoredClothedParent.collider.enabled = true;
        dirtyColoredClothedParent.GetComponent<Drag>().AddEventListener(gameObject);
    }

    /// <summary>
    /// Reads the last accepted pile; selectedClothesDrag is null until OnDragStart accepts one.
    /// </summary>
    public GameObject CurrentDraggingClothes()
    {
        return selectedClothesDrag.gameObject;
    }

    public ClothType CurrentWashingClothType()
    {
        return selectedClothesDrag.gameObject.GetComponent<LaundryClothInfo>().type;
    }

    public void DisableDragging()
    {
        canStartDragging = false;
    }

    public void StartDraggingDirtyClothes(GameObject callbackTarget, string funcName)
    {
        canStartDragging = true;
        finishDraggingCallTarget = callbackTarget;
        finishDraggingCallFuncName = funcName;
        // Re-enables only piles not yet delivered, so each round offers whatever is left; the
        // dirty parents are assigned in SetClothes, which must run before this.
        if (!dirtyWhiteClothesParent.GetComponent<LaundryClothInfo>().hasBeenDragged)
        {
            dirtyWhiteClothesParent.GetComponent<Drag>().enabled = true;
        }
        if (!dirtyColoredClothedParent.GetComponent<LaundryClothInfo>().hasBeenDragged)
        {
            dirtyColoredClothedParent.GetComponent<Drag>().enabled = true;
        }
    }

    public void StartDraggingCleanClothes(GameObject callbackTarget, string funcName)
    {
        canStartDragging = true;
        finishDraggingCallTarget = callbackTarget;
        finishDraggingCallFuncName = funcName;
        if (!cleanWhiteClothesParent.GetComponent<LaundryClothInfo>().hasBeenDragged)
        {
            cleanWhiteClothesParent.GetComponent<Drag>().enabled = true;
        }
        if (!cleanColoredClothedParent.GetComponent<LaundryClothInfo>().hasBeenDragged)
        {
            cleanColoredClothedParent.GetComponent<Drag>().enabled = true;
        }
    }

    void Start()
    {
        cleanWhiteClothesParent.GetComponent<Drag>().AddEventListener(gameObject);
        cleanColoredClothedParent.GetComponent<Drag>().AddEventListener(gameObject);
        selectedClothesDrag = null;
        finishDraggingCallTarget = null;
        finishDraggingCallFuncName = string.Empty;
        canStartDragging = false;
    }

    void OnDragStart(Object sender)
    {
        if (!canStartDragging)
        {
            return;
        }
        // The sender stays the current pile until the next accepted drag start.
        selectedClothesDrag = sender as Drag;
        Vector3 pos = selectedClothesDrag.transform.position;
        // Moves the pile to z -10 so it sits in front while it is carried.
        pos.z = -10;
        selectedClothesDrag.transform.position = pos;
        PlayPickUpSound();
    }

    void OnDragEnd()
    {
        // With no accepted start, or after the gate closes, a drop does nothing; otherwise the
        // cloth type picks the target, sending dirty types to the machine and clean types to a
        // basket.
        if (selectedClothesDrag != null && canStartDragging)
        {
            ClothType clothType = selectedClothesDrag.gameObject.GetComponent<LaundryClothInfo>().type;
            switch (clothType)
            {
                case ClothType.White:
                case ClothType.Colored:
                {
                    TryPutDirtyClothesToMachine();
                }
                break;
                case ClothType.CleanWhite:
                case ClothType.CleanColored:
                {
                    TryPutCleanClothesToBasket();
                }
                break;
            }
        }
    }

    void TryPutDirtyClothesToMachine()
    {
        //Cast a ray to see if it touch the collider
        Ray ray = Camera.mainCamera.ScreenPointToRay(LaundryCommon.GetTouchPosition());
        RaycastHit hit;
        // Collider.Raycast tests only the machine collider, so other colliders in front cannot
        // block the drop.
        if (washingMachineCollider.Raycast(ray, out hit, Mathf.Infinity))
        {
            MoveSelectedClothesToWashingMachine();
        }
        else
        {
            MoveSelectedClothesBackToBasket();
        }
    }

    void TryPutCleanClothesToBasket()
    {
        Ray ray = Camera.mainCamera.ScreenPointToRay(LaundryCommon.GetTouchPosition());
        RaycastHit hit;
        ClothType clothType = selectedClothesDrag.gameObject.GetComponent<LaundryClothInfo>().type;
        // Needs both a hit on a basket and a matching colour; for example, a clean white pile
        // dropped on the coloured basket goes back to the machine.
        if (whiteBasketColllider.Raycast(ray, out hit, Mathf.Infinity) && clothType == ClothType.CleanWhite)
        {
            selectedClothesDrag.gameObject.transform.parent = whiteBasketSlot;
            MoveCleanClothesToBasket(whiteBasketSlot.position);
            // It's white cloth to white basket
        }
        else if (coloredBasketCollider.Raycast(ray, out hit, Mathf.Infinity) && clothType == ClothType.CleanColored)
        {
            // It's colored cloth to colored basket
            selectedClothesDrag.gameObject.transform.parent = coloredBasketSlot;
            MoveCleanClothesToBasket(coloredBasketSlot.position);
        }
        else
        {
            MoveCleanClothesBackToMachine();
        }
    }

    void MoveCleanClothesToBasket(Vector3 targetPos)
    {
        iTweenParams param = new iTweenParams();
        param.position = targetPos;
        // Uses speed rather than time, so the flight lasts longer the farther the pile is from the
        // slot.
        param.speed = 40;
        param.onCompleteTarget = gameObject;
        param.onComplete = "OnCleanCLothesMovedToBasket";

        iTween.MoveTo(selectedClothesDrag.gameObject, param.ToHash());
        // Runs as soon as the tween starts, so no pile can be dragged while this one is in flight;
        // the callback follows on arrival.
        SlectedClothesDraggingFinished();
    }

    void OnCleanCLothesMovedToBasket()
    {
        PlayWetClothInSound();
        finishDraggingCallTarget.SendMessage(finishDraggingCallFuncName);
    }

    /// <summary>
    /// A failed clean drop leaves the pile draggable, so it can be tried again in the same round.
    /// </summary>
    void MoveCleanClothesBackToMachine()
    {
        iTweenParams param = new iTweenParams();
        param.position = washingMachineSlot.position;
        param.time = 0.4f;
        iTween.MoveTo(selectedClothesDrag.gameObject, param.ToHash());
    }

    void MoveSelectedClothesToWashingMachine()
    {
        iTweenParams param = new iTweenParams();
        param.position = washingMachineSlot.position;
        param.time = 0.4f;
        param.onCompleteTarget = gameObject;
        param.onComplete = "OnDirtyClothesMovedToMachine";
        iTween.MoveTo(selectedClothesDrag.gameObject, param.ToHash());
        SlectedClothesDraggingFinished();
    }

    void OnDirtyClothesMovedToMachine()
    {
        PlayDirtyClothesInMachineSound();
        finishDraggingCallTarget.SendMessage(finishDraggingCallFuncName);
    }

    void PlayDirtyClothesInMachineSound()
    {
        if (dirtyClothInAudioSource.clip != null)
        {
            dirtyClothInAudioSource.Play();
        }
    }

    void PlayWetClothInSound()
    {
        if (wetClothInAudioSource.clip != null)
        {
            wetClothInAudioSource.Play();
        }
    }

    void PlayPickUpSound()
    {
        if (pickUpAudioSource.clip != null)
        {
            pickUpAudioSource.Play();
        }
    }

    void MoveSelectedClothesBackToBasket()
    {
        iTweenParams param = new iTweenParams();

        // A dirty white pile goes back to the white slot and a dirty coloured pile to the coloured
        // slot.
        if(selectedClothesDrag.gameObject.GetComponent<LaundryClothInfo>().type == ClothType.White)
        {
            param.position = whiteBasketSlot.position;
        }
        else if(selectedClothesDrag.gameObject.GetComponent<LaundryClothInfo>().type == ClothType.Colored)
        {
            param.position = coloredBasketSlot.position;
        }

        param.time = 0.4f;
        iTween.MoveTo(selectedClothesDrag.gameObject, param.ToHash());
    }

    void SlectedClothesDraggingFinished()
    {
        // hasBeenDragged keeps StartDraggingDirtyClothes and StartDraggingCleanClothes from
        // enabling this pile again.
        selectedClothesDrag.gameObject.GetComponent<LaundryClothInfo>().hasBeenDragged = true;
        selectedClothesDrag.gameObject.GetComponent<Drag>().enabled = false;

        DisableDraggging();
    }

    void DisableDraggging()
    {
        // All four Drags go off, not just the selected one; the next StartDragging call re-enables
        // the piles that are still waiting.
        dirtyWhiteClothesParent.GetComponent<Drag>().enabled = false;
        dirtyColoredClothedParent.GetComponent<Drag>().enabled = false;

        cleanWhiteClothesParent.GetComponent<Drag>().enabled = false;
        cleanColoredClothedParent.GetComponent<Drag>().enabled = false;
    }
}
