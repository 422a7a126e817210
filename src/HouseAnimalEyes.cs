/*
 * Turns an animal's two eye bones toward the first finger (the mouse in the editor) while it is
 * held, and sends them back to rest when it lifts. The touch callbacks set the following flag.
 * LateUpdate then turns each eye a limited step per frame toward a world point projected from the
 * input, clamped to maxEyeAngle from the eye's rest direction. Locking stops following and resets
 * the eyes, and touch events are ignored while locked.
 */
using UnityEngine;

public class HouseAnimalEyes : MonoBehaviour
{
    public Camera overrideCamera;
    public Transform leftEyeBone;
    public Transform rightEyeBone;

    /// <summary>
    /// The last rotation this script computed for each eye. It is reapplied before each step, so
    /// the turn continues from where it stopped rather than from whatever pose the bone has this
    /// frame.
    /// </summary>
    private Quaternion leftEyeRotation;
    private Quaternion rightEyeRotation;

    /// <summary>
    /// Rest rotations captured in Awake; RotateBothEyesBack returns the bones to these.
    /// </summary>
    private Quaternion initialLeftEyeRotation;
    private Quaternion initialRightEyeRotation;
    
    /// <summary>
    /// Rest forward of each eye in its parent's space, so the angle limit moves with the head.
    /// </summary>
    private Vector3 initialLeftEyeForward;
    private Vector3 initialRightEyeForward;

    /// <summary>
    /// Fraction of the average camera-to-eye distance used as the target's depth. Example: eyes 10
    /// units from the camera with 0.5 aim at a point 5 units in front of the camera.
    /// </summary>
    public float normalizedOffset = 0.5f;
    /// <summary>
    /// Maximum turn in radians per second, passed to RotateTowards.
    /// </summary>
    public float eyesSpeed = 3;
    /// <summary>
    /// Limit in degrees, compared with Vector3.Angle.
    /// </summary>
    public float maxEyeAngle = 20;

    private bool areFollowing;

    private bool areLocked;

    void Awake()
    {
        leftEyeRotation = leftEyeBone.localRotation;
        rightEyeRotation = rightEyeBone.localRotation;

        initialLeftEyeRotation = leftEyeRotation;
        initialRightEyeRotation = rightEyeRotation;

        initialLeftEyeForward = leftEyeBone.parent.InverseTransformDirection(leftEyeBone.forward);
        initialRightEyeForward = rightEyeBone.parent.InverseTransformDirection(rightEyeBone.forward);
    }

    private Camera GetCamera()
    {
        bool isCameraOverriden = overrideCamera != null;

        // Falls back to the main camera when no override is set. The result can still be null,
        // which GetMouseWorldPoint handles.
        Camera camera = isCameraOverriden ? overrideCamera : Camera.mainCamera;

        return camera;
    }

    /// <summary>
    /// LateUpdate runs after animation is evaluated, so the rotation set here is the one drawn this
    /// frame.
    /// </summary>
    void LateUpdate()
    {
        if (!areLocked && areFollowing)
        {
            DoEyesFollowMouse();
        }
    }

    public void OnTouchAnywhere(UnityInputDetectorTouch touch)
    {
        // Only finger 0 counts, matching GetInputPosition, which reads touches[0].
        if (!areLocked && touch.fingerId == 0)
        {
            areFollowing = true;
        }
    }

    public void OnTouchReleaseAnywhere(UnityInputDetectorTouch touch)
    {
        if (!areLocked && touch.fingerId == 0)
        {
            areFollowing = false;

            RotateBothEyesBack();
        }
    }

    public void ResetEyesPosition()
    {
        RotateBothEyesBack();
    }

    public void LockEyes()
    {
        ToggleEyesLock(true);

        ResetEyesPosition();
    }

    /// <summary>
    /// areFollowing keeps its value while locked, so following resumes on unlock if the flag was
    /// still set.
    /// </summary>
    public void UnlockEyes()
    {
        ToggleEyesLock(false);
    }

    private void ToggleEyesLock(bool areLocked)
    {
        this.areLocked = areLocked;
    }

    public bool AreEyesLocked()
    {
        return areLocked;
    }
    
    public bool AreEyesFollowing()
    {
        return areFollowing;
    }

    private void RotateBothEyesBack()
    {
        RotateEyeBack(leftEyeBone, initialLeftEyeRotation);
        RotateEyeBack(rightEyeBone, initialRightEyeRotation);
    }

    /// <summary>
    /// No new rotation starts while the bone already has a HouseRotate component. At a speed of
    /// 2.5 the return to rest takes 0.4 seconds.
    /// </summary>
    private void RotateEyeBack(Transform eyeBone, Quaternion initialEyeRotation)
    {
        HouseRotate eyeHouseRotate = eyeBone.GetComponent<HouseRotate>();
        if (eyeHouseRotate == null)
        {
            float rotateSpeed = 2.5f;
            HouseRotate.RotateTo(eyeBone.gameObject, initialEyeRotation, rotateSpeed);
        }
    }

    private void DoEyesFollowMouse()
    {
        Vector3 mousePoint = GetMouseWorldPoint();

        DoEyesFollowTarget(mousePoint);
    }
    
    /// <summary>
    /// Restores the stored rotation, turns one step, then stores the result, so each frame builds
    /// on the previous step.
    /// </summary>
    private void DoEyesFollowTarget(Vector3 target)
    {   
        leftEyeBone.localRotation = leftEyeRotation;
        rightEyeBone.localRotation = rightEyeRotation;
        
        LookBothEyesAt(target);
        
        leftEyeRotation = leftEyeBone.localRotation;
        rightEyeRotation = rightEyeBone.localRotation;
    }

    private void LookBothEyesAt(Vector3 target)
    {
        LookEyeAt(leftEyeBone, initialLeftEyeForward, target);
        LookEyeAt(rightEyeBone, initialRightEyeForward, target);
    }

    /// <summary>
    /// Turns the eye one step toward the target. If it then points more than maxEyeAngle from rest,
    /// it is pulled back along the arc. Example: a limit of 20 and a result of 40 degrees gives a
    /// slerp at 20/40 = 0.5, which lands on 20 degrees.
    /// </summary>
    private void LookEyeAt(Transform eyeBone, Vector3 eyeOriginalForward, Vector3 target)
    {
        // Converts the rest direction to world space with the parent's current orientation.
        Vector3 initialDirection = eyeBone.parent.TransformDirection(eyeOriginalForward);

        Vector3 rotateDirection = GetEyeRotateDirection(eyeBone, target).normalized;

        eyeBone.forward = rotateDirection;

        float angle = Vector3.Angle(rotateDirection.normalized, initialDirection);

        if (angle > maxEyeAngle)
        {
            rotateDirection = Vector3.Slerp(initialDirection, rotateDirection, maxEyeAngle / angle);

            eyeBone.forward = rotateDirection;
        }
    }

    /// <summary>
    /// True when the direction is under maxEyeAngle degrees from this object's forward, rather than
    /// from the eye's rest direction.
    /// </summary>
    private bool AssertProperEyeAngle(Vector3 eyeDirection)
    {
        bool isProper = false;

        float angle = Vector3.Angle(eyeDirection, transform.forward);

        if (angle < maxEyeAngle)
        {
            isProper = true;
        }

        return isProper;
    }

    private float CalculateCameraOffset(Camera eyesCamera)
    {
        Vector3 cameraPosition = eyesCamera.transform.position;

        float leftDistance = Vector3.Distance(cameraPosition, leftEyeBone.position);
        float rightDistance = Vector3.Distance(cameraPosition, rightEyeBone.position);

        // Averaging both eyes' distances gives both eyes one shared target point.
        float averageDistance = (leftDistance + rightDistance) / 2f;

        float cameraOffset = averageDistance * normalizedOffset;

        return cameraOffset;
    }

    /// <summary>
    /// RotateTowards turns the forward by at most eyesSpeed × deltaTime radians without changing
    /// its length. Example: a speed of 3 at 60 fps allows 0.05 rad, about 2.9 degrees, per frame.
    /// </summary>
    private Vector3 GetEyeRotateDirection(Transform eyeBone, Vector3 eyeTarget)
    {
        float normalizedRotateSpeed = eyesSpeed * Time.deltaTime;

        Vector3 heading = eyeTarget - eyeBone.position;
        Vector3 rotateDirection = Vector3.RotateTowards(eyeBone.forward, heading, normalizedRotateSpeed, 0.0f);

        return rotateDirection;
    }

    private Vector3 GetMouseWorldPoint()
    {
        // Stays Vector3.zero when there is no camera.
        Vector3 mouseWorldPoint = Vector3.zero;

        Camera eyesCamera = GetCamera();
        if (eyesCamera != null)
        {
            float cameraOffset = CalculateCameraOffset(eyesCamera);

            Vector3 inputPosition = GetInputPosition();
            
            // ScreenToWorldPoint reads z as world units in front of the camera, so the offset sets
            // how deep the target lies.
            Vector3 screenPoint = Vector3Helper.ModifyZ(inputPosition, cameraOffset);

            mouseWorldPoint = eyesCamera.ScreenToWorldPoint(screenPoint);
        }

        return mouseWorldPoint;
    }

    /// <summary>
    /// In the editor the mouse stands in for the touch. On devices the first touch is read, so at
    /// least one touch must be active.
    /// </summary>
    private Vector3 GetInputPosition()
    {      
        if (Application.isEditor)
        {
            return Input.mousePosition;
        }
        
        return Input.touches[0].position;
    }
}
