/*
 * A toy that counts its attached parts and switches dragging of its child parts on and off. Awake
 * gathers every child PhysicDrag and disables them, so no part can be dragged until
 * EnablePartsDrag is called. Start subscribes the toy to every slot in the scene. Slots raise
 * count through OnAttached and lower it through DetachPart.
 */
using UnityEngine;

public class FixToysBehaviour : DispatchingMonoBehaviour {
    public FixToysParts.Toys toysType;
    
    private System.Collections.Generic.List<FixToyPartTrigger> triggers;
    private Transform startingPoint;
    private PhysicDrag[] partDrags;
    
    public int count;
    
    /// <summary>
    /// Scene Awake calls all run before any Start, so the parts are locked before other scripts'
    /// Start methods run.
    /// </summary>
    void Awake() {
        partDrags = GetComponentsInChildren<PhysicDrag>();
        DisablePartsDrag();
    }
    
	void Start () {
        triggers = new System.Collections.Generic.List<FixToyPartTrigger>(UnityObjectHelper.FindObjectsByTypeAsList<FixToyPartTrigger>());
        triggers.ForEach((trigger) => { trigger.AddEventListener(gameObject); });
	}
    
	void Update () {
        
	}
    
    public void OnAttached() {
        Debug.Log("start count");
        count++;
    }
    
    public void DetachPart() {
        count--;
    }
    
    /// <summary>
    /// For i of 0, 1 or 2, moves the toy to the Game14Step1 child FirstPoint, SecondPoint or
    /// ThirdPoint. For any other i, it reuses the point found by an earlier call.
    /// </summary>
    public void GetStartPos(int i) {
        if (i == 0) {
            startingPoint = UnityObjectHelper.FindObjectByType<Game14Step1>().transform.FindChild("FirstPoint");
        } else if (i == 1) {
            startingPoint = UnityObjectHelper.FindObjectByType<Game14Step1>().transform.FindChild("SecondPoint");
        } else if (i == 2) {
            startingPoint = UnityObjectHelper.FindObjectByType<Game14Step1>().transform.FindChild("ThirdPoint");
        }
        
        float x = startingPoint.transform.position.x;
        float y = startingPoint.transform.position.y;
        float z = startingPoint.transform.position.z;
        
        transform.position = new Vector3(x, y, z);
    }
    
    public void EnablePartsDrag() {
        foreach (PhysicDrag partDrag in partDrags) {
            partDrag.enabled = true;
        }
    }
    
    public void DisablePartsDrag() {
        foreach (PhysicDrag partDrag in partDrags) {
            partDrag.enabled = false;
        }
    }
}
