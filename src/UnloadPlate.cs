using UnityEngine;

public class UnloadPlate : MonoBehaviour {
	
	private UnloadUtensilDrag drag;

	// Use this for initialization
	void Start () {
		drag = GetComponent<UnloadUtensilDrag>();
		drag.AddEventListener(gameObject);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	private void OnDragToTarget(UnloadUtensilDrag utensilDrag)
	{
		Vector3 pos = drag.targetTransform.position;
		// Each drop raises the target 0.02 units, so the plates stack.
		pos.y += 0.02f;
		drag.targetTransform.position = pos;
	}
}
