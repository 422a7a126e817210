/*
 * Touching the sugar box spawns a sugarCube clone under the Game3Step1 object and starts dragging
 * it at once; Start also marks the coffee cup empty.
 */
using UnityEngine;

public class BreakfastSugarBoxBehaviour : MonoBehaviour {
	
	private BreakfastCoffeeCupBehaviour coffeeCup;
	private BreakfastMilkBoxBehaviour milkbox;
	private Transform moveToPoint;
	
	public GameObject sugarCube;
	
	/// <summary>
	/// Used as the fixed world y of each new cube.
	/// </summary>
	private float sugarCubeDistance = 0.8f;
	private AudioSource pickUpSugarSound;
	
	// Use this for initialization
	void Start () {
		coffeeCup = UnityObjectHelper.FindObjectByType<BreakfastCoffeeCupBehaviour>();
		coffeeCup.SetCupEmpty();
		milkbox = UnityObjectHelper.FindObjectByType<BreakfastMilkBoxBehaviour>();
		moveToPoint = transform.FindChild("MoveToPoint");

		pickUpSugarSound = GameObject.Find("PickUpSugarSound").audio;
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	private void OnTouch( UnityInputDetectorTouch touch )
	{
		GameObject clone = Instantiate (sugarCube) as GameObject;
		// Only x comes from the touch; y and z are overwritten, z to the milk box's depth so the
		// cube lies in the same plane.
		Vector3 cubeSugarPos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
    	cubeSugarPos.z = milkbox.transform.position.z;
    	cubeSugarPos.y = sugarCubeDistance;
		clone.transform.position = cubeSugarPos;
		clone.transform.parent = UnityObjectHelper.FindObjectByType<Game3Step1>().transform;
		// The prefab must carry a PhysicDrag, or this throws.
		clone.GetComponent<PhysicDrag>().StartDragging();

		pickUpSugarSound.Play();
	}
	
	public void EnableSugarBoxCollider()
	{
		gameObject.collider.enabled = true;
	}
	
	public void DisableSugarBoxCollider()
	{
		gameObject.collider.enabled = false;
	}
}
