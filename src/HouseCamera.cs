/*
 * Lets the player scroll the house camera up and down between floors by dragging, then snaps it
 * onto a floor. Update runs a state machine. A press stops tweens and waits. A vertical move past
 * a threshold starts a drag. Release either rolls back to the current floor or picks a
 * neighbouring floor and rolls there. Rolls are one-second iTween tweens of position, rotation and
 * field of view, copied from each HouseFloor's own camera. The move tween's completion,
 * OnRollTween, ends the roll and dispatches OnMovedToFloor, and also OnFloorChanged when the floor
 * differs from previousFloorId. Lock and Unlock pause and resume input handling.
 */
using UnityEngine;
using System.Collections.Generic;

public class HouseCamera : DispatchingMonoBehaviour
{
    /// <summary>
    /// Update dispatches on this value. Locked has no Update case, so a locked camera ignores input
    /// until Unlock. RollingToFloorThenLock rolls like RollingToFloor but ignores touches, and
    /// becomes Locked when the roll ends.
    /// </summary>
    private enum State
    {
        InActive,
        WaitingForMovement,
        Dragging,
        RollingToFloor,
        Locked,
        RollingToFloorThenLock
    }

    private State state;

    /// <summary>
    /// Floor ids are houseFloorDict keys. The code treats 1 as the bottom floor and
    /// houseFloorDict.Count as the top, so ids must run from 1 to Count without gaps.
    /// previousFloorId lags behind currentFloorId until OnRollTween reports the change.
    /// </summary>
    private int currentFloorId = 1;
    private int previousFloorId = 1;

    private Dictionary<int, HouseFloor> houseFloorDict;

    /// <summary>
    /// A fraction of Screen.height that a press must move vertically before it becomes a drag; on a
    /// 1000 px screen, 0.02 is 20 px.
    /// </summary>
    public float normalizedDistanceBeforeDragScreen = 0.02f;
    /// <summary>
    /// The fraction of the gap between the two floor cameras that the camera must cover toward the
    /// target floor for a release to switch floors.
    /// </summary>
    public float normalizedDistanceToNextFloorBeforeMove = 0.5f;
    /// <summary>
    /// The share of each drag step applied once the camera would pass the bottom or top floor
    /// camera height; 0 pins the camera to that floor instead.
    /// </summary>
    public float topBottomVisiblePercentage = 0.25f;

    private Vector3 lastMouseScreenPosition;
    private Vector3 dragStartMouseScreenPosition;

    private float dragStartTime;
    /// <summary>
    /// Pixels per second, from drag start to the last processed mouse position, at or above which a
    /// release switches floors whatever the distance.
    /// </summary>
    private float fastDragSpeed = 500.0f;

    private bool initialized = false;

    private Camera houseCamera;

    void Start()
    {
        houseFloorDict = new Dictionary<int, HouseFloor>();
        // A later floor with the same id replaces an earlier one in the dictionary.
        List<HouseFloor> allFloors = UnityObjectHelper.FindObjectsByTypeAsList<HouseFloor>();
        allFloors.ForEach( houseFloor => {
            houseFloorDict[houseFloor.GetFloorId()] = houseFloor;
        });

        houseCamera = GetComponentInChildren<Camera>();
        initialized = true;
        this.state = State.RollingToFloor;
        // The immediate move resets the state to InActive, so the camera starts placed at floor 1
        // with no tween and no events.
        MoveToFloorImmediately(this.currentFloorId);
    }

    public bool IsDragging()
    {
        return state == State.Dragging;
    }

    public bool IsRolling()
    {
        return state == State.RollingToFloor || state ==  State.RollingToFloorThenLock;
    }

    public int GetCurrentFloorId()
    {
        return currentFloorId;
    }

    public void MoveToFloor(int floorId)
    {
        MoveToFloor(floorId, false);
    }

    public void MoveToFloorImmediately(int floorId)
    {
        MoveToFloor(floorId, true);
    }

    /// <summary>
    /// Records the old floor for OnRollTween to compare. Immediate moves dispatch no events, so the
    /// next completed roll still reports OnFloorChanged for this change.
    /// </summary>
    private void MoveToFloor(int floorId, bool immediately)
    {
        previousFloorId = this.currentFloorId;
        currentFloorId = floorId;
        if(immediately)
        {
            ShowCurrentFloor();
            state = State.InActive;
        }
        else
        {
            RollToCurrentFloor();
            state = State.RollingToFloor;
        }
    }

    void Update()
    {
        switch(state)
        {
            case State.InActive:
                InActiveUpdate();
                break;
            case State.Dragging:
                DraggingUpdate();
                break;
            case State.RollingToFloor:
            case State.RollingToFloorThenLock:
                RollingUpdate();
                break;
            case State.WaitingForMovement:
                WaitUpdate();
                break;
        }
    }

    void InActiveUpdate()
    {
        CheckForTouch();
    }

    void CheckForTouch()
    {
        // A press stops the tweens on this object where they are and records the position that
        // WaitUpdate measures from.
        if (Input.GetMouseButtonDown(0))
        {

            // Stopping any tweens that are being performed on the camera
            iTween.Stop(gameObject);

            Vector3 mousePosition = houseCamera.ScreenToWorldPoint(Input.mousePosition);

            lastMouseScreenPosition = Input.mousePosition;

            state = State.WaitingForMovement;
        }
    }

    void WaitUpdate()
    {
        if (Input.GetMouseButtonUp(0))
        {
            // A tap without movement re-rolls to the same floor, which also finishes any tween
            // that the touch stopped; previousFloorId is kept, so a changed floor is still reported.
            RollToCurrentFloor();
            state = State.RollingToFloor;
        }
        else
        {
            // Only vertical movement counts. Starting the drag resets lastMouseScreenPosition, so
            // the threshold pixels themselves never move the camera.
            float dist = Mathf.Abs((Input.mousePosition.y - lastMouseScreenPosition.y));
            float normalizedDistance = dist / Screen.height;
            if (normalizedDistance >= normalizedDistanceBeforeDragScreen)
            {
                lastMouseScreenPosition = Input.mousePosition;
                dragStartMouseScreenPosition = Input.mousePosition;
                dragStartTime = Time.time;
                state = State.Dragging;
                DispatchMessage("OnStartCameraDrag", this);
            }
        }
    }

    /// <summary>
    /// Places the rig and sets the child camera's rotation and field of view at once, with no
    /// tweens and no events.
    /// </summary>
    void ShowCurrentFloor()
    {
        HouseFloor houseFloor = houseFloorDict[currentFloorId];
        Camera floorCamera = houseFloor.GetFloorCamera();

        //transform is the transform of the GameObject that the script is attached to.
        //.position is the position of the gameobject in world space.
        //localPosition will give you the position relative to it's parent, and then you have to do math using its parent's position, then localposition.
        Vector3 position = floorCamera.transform.position;
        Vector3 rotationEulerAngles = floorCamera.transform.localRotation.eulerAngles;
        float fieldOfView = floorCamera.fieldOfView;

        this.transform.position = position;
        houseCamera.transform.rotation = Quaternion.Euler(rotationEulerAngles);
        houseCamera.fieldOfView = fieldOfView;
    }

    /// <summary>
    /// All three tweens last one second with the same easing. Only the move tween has a completion
    /// callback, so OnRollTween marks the end of the whole roll.
    /// </summary>
    void RollToCurrentFloor()
    {
        HouseFloor houseFloor = houseFloorDict[currentFloorId];
        Camera floorCamera = houseFloor.GetFloorCamera();

        Vector3 position = floorCamera.transform.position;
        Vector3 rotationEulerAngles = floorCamera.transform.localRotation.eulerAngles;
        float fieldOfView = floorCamera.fieldOfView;

        MoveCameraToPosition (position);
        RotateCameraToAngles (rotationEulerAngles);
        ChangeCameraFieldofView(fieldOfView);

        state = State.RollingToFloor;
    }

    void MoveCameraToPosition (Vector3 position)
    {
        iTweenParams moveParams = new iTweenParams();
        moveParams.position = position;
        moveParams.time = 1.0f;
        moveParams.onComplete = "OnRollTween";
        moveParams.onCompleteTarget = gameObject;
        moveParams.easeType = iTween.EaseType.easeOutQuad;

        iTween.MoveTo(gameObject, moveParams.ToHash());
    }

    void RotateCameraToAngles (Vector3 eulerAngles)
    {
        iTweenParams rotateParams = new iTweenParams();
        rotateParams.rotation = eulerAngles;
        rotateParams.time = 1.0f;
        rotateParams.isLocal = true;
        rotateParams.easeType = iTween.EaseType.easeOutQuad;

        iTween.RotateTo(houseCamera.gameObject, rotateParams.ToHash());
    }

    /// <summary>
    /// ValueTo interpolates the float and passes each step to UpdateCameraFieldOfView through
    /// onUpdate.
    /// </summary>
    void ChangeCameraFieldofView(float fieldOfView)
    {
        iTweenParams changeFOVParams = new iTweenParams();
        changeFOVParams.from = houseCamera.fieldOfView;
        changeFOVParams.to = fieldOfView;
        changeFOVParams.time = 1.0f;
        changeFOVParams.onUpdate = "UpdateCameraFieldOfView";
        changeFOVParams.onUpdateTarget = gameObject;
        changeFOVParams.easeType = iTween.EaseType.easeOutQuad;
        iTween.ValueTo(gameObject, changeFOVParams.ToHash());
    }

    void UpdateCameraFieldOfView(float fieldOfView)
    {
        this.houseCamera.fieldOfView = fieldOfView;
    }

    /// <summary>
    /// Direction is judged against the drag start, not the last frame, so a drag that ends back
    /// past its start picks the other neighbour.
    /// </summary>
    int GetTargetFloorId()
    {
        int targetFloorId = 0;
        if (Input.mousePosition.y > dragStartMouseScreenPosition.y)
        {
            // Screen y grows upward, so dragging up targets the lower id, the floor below. Floor 1
            // is the bottom.
            targetFloorId = Mathf.Max(1, currentFloorId - 1);
        }
        else
        {
            // This clamps to Count, so at the top floor the target equals the current floor.
            targetFloorId = Mathf.Min(houseFloorDict.Count, currentFloorId + 1);
        }

        return targetFloorId;
    }

    void DraggingUpdate()
    {
        if (Input.GetMouseButtonUp(0))
        {
            DoCompleteDragging();
        }
        else
        {
            DoDragging();
        }
    }

    void DoCompleteDragging()
    {
        int targetFloorId = GetTargetFloorId();
        Vector3 currentFloorCameraPosition = houseFloorDict[currentFloorId].GetFloorCameraPosition();
        Vector3 targetFloorCameraPosition = houseFloorDict[targetFloorId].GetFloorCameraPosition();

        float floorDistance = Mathf.Abs((currentFloorCameraPosition - targetFloorCameraPosition).y);
        float distanceFromTargetFloor = Mathf.Abs((targetFloorCameraPosition - this.transform.position).y);

        // Example: the current floor camera is at y 0, the target at y 10 and the camera at y 6.
        // distanceFromTargetFloor is 4, so the result is 1 - 0.4 = 0.6. That meets 0.5, so the
        // floor switches. At y 3 the result is 0.3 and the camera rolls back.
        float cameraRelativeDistance = 1.0f - ((distanceFromTargetFloor / floorDistance));

        if(AssertFastDrag() || cameraRelativeDistance >= normalizedDistanceToNextFloorBeforeMove)
        {
            this.previousFloorId = currentFloorId;
            currentFloorId = targetFloorId;
        }

        // Rolls in both cases, either to the new floor or back to the old one.
        RollToCurrentFloor();

        this.DispatchMessage("OnEndCameraDrag", this);
    }

    private bool AssertFastDrag()
    {
        bool fastDrag = false;
        float distance = Mathf.Abs((dragStartMouseScreenPosition.y - lastMouseScreenPosition.y));
        float dragTime = Time.time - dragStartTime;
        // Example: 300 px in 0.5 s gives 600 px/s, at or above the default 500, so the drag counts
        // as fast.
        float dragSpeed = distance / dragTime;
        if(dragSpeed >= this.fastDragSpeed)
        {
            fastDrag = true;
        }
        return fastDrag;
    }

    void DoDragging()
    {
        // The camera moves against the mouse. Scaling by orthographicSize * 2 maps one screen
        // height to the view height. Example: a 50 px downward move on a 1000 px screen with
        // orthographicSize 5 gives 0.05 * 10 = 0.5 world units up.
        float distance = (lastMouseScreenPosition - Input.mousePosition).y;
        float normalizedDistance = distance / Screen.height;
        float relativeDistance = normalizedDistance * (houseCamera.orthographicSize * 2.0f);
        float targetCameraYPosition = (this.transform.position.y + relativeDistance);

        Vector3 bottomVisiblePosition = houseFloorDict[1].GetFloorCameraPosition();
        Vector3 topVisiblePosition = houseFloorDict[houseFloorDict.Count].GetFloorCameraPosition();

        bool outsideBottomVisiblePosition = targetCameraYPosition < bottomVisiblePosition.y;
        bool outsideTopVisiblePosition = targetCameraYPosition > topVisiblePosition.y;

        // If we are approaching the top of the house or the bottom we don't let the camera move outside the bounds and also don't let it move the full amount
        if (outsideBottomVisiblePosition || outsideTopVisiblePosition)
        {
            if (topBottomVisiblePercentage == 0.0f)
            {
                relativeDistance = 0.0f;
                // The whole position, not only y, is set to that floor camera's position.
                this.transform.position = outsideBottomVisiblePosition ? bottomVisiblePosition : topVisiblePosition;
            } 
            else
            {
                // Beyond a bound, only a share of each step applies (for example 0.5 * 0.25 =
                // 0.125 units). The camera can therefore still creep past the bound until release
                // rolls it to a floor.
                relativeDistance = relativeDistance * topBottomVisiblePercentage;
                this.transform.position += new Vector3(0f, relativeDistance, 0f);
            }
        } 
        else
        {
            this.transform.position += new Vector3(0f, relativeDistance, 0f);
        }

        // Each frame applies only the movement since the frame before.
        lastMouseScreenPosition = Input.mousePosition;
    }

    void OnRollTween()
    {
        // A lock requested during the roll survives its end; otherwise the camera accepts touches
        // again.
        bool isLocked = state == State.RollingToFloorThenLock || state == State.Locked;
        state = isLocked ? State.Locked :State.InActive;
        this.DispatchMessage("OnMovedToFloor", this);
        if(AssertFloorChanged())
        {
            // Syncing previousFloorId here makes each floor change report only once.
            this.previousFloorId = currentFloorId;
            this.DispatchMessage("OnFloorChanged", this);
        }
    }

    private bool AssertFloorChanged()
    {
        bool result = currentFloorId != previousFloorId;
        return result;
    }

    void RollingUpdate()
    {
        // Runs only in the two rolling states: a touch interrupts a plain roll, but a roll toward
        // a lock ignores input.
        switch(state)
        {
            case State.Locked:
            case State.RollingToFloorThenLock:
                break;
            default:
                CheckForTouch();
                break;
        }       
    }

    /// <summary>
    /// Passing false locks at once without stopping any running tween. The roll still ends in
    /// OnRollTween, which then keeps the state Locked.
    /// </summary>
    public void Lock(bool rollToCurrentFloor)
    {
        if(rollToCurrentFloor)
        {
            RollToCurrentFloor();
            state = State.RollingToFloorThenLock;
        } 
        else 
        {
            state = State.Locked;
        }
    }

    public bool IsLocked()
    {
        return state == State.Locked || state == State.RollingToFloorThenLock;
    }

    public void Unlock()
    {
        // Resumes input without starting a tween. The state stays RollingToFloor, and IsRolling is
        // true, until a touch or a still-running roll completes.
        state = State.RollingToFloor;
    }
}
