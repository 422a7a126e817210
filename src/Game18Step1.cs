/*
 * Runs the recycling step. StartStep listens to the AreaSparks and the RecycleTrashManager.
 * ClearedStage from the manager starts sparks, and their end reports completion to the
 * GameStepManager.
 */
using UnityEngine;


public class Game18Step1 : DispatchingMonoBehaviour {
	public Camera usedCamera;
	GameStepManager gm;
    AreaSparks areaSparks;

    void PrepareStep() {
	}

	void StartStep() {
		gm = UnityObjectHelper.FindObjectByType<GameStepManager>();
		areaSparks = GetComponentInChildren<AreaSparks>();
        areaSparks.AddEventListener(gameObject);

		GetComponentInChildren<RecycleTrashManager>().AddEventListener(gameObject);
	}
    
    void CompleteStep() {
        gm.StepComplete();
        Debug.Log("Step Completed");
    }

	void ClearedStage() {
		areaSparks.StartSparks();
	}

	void OnStopSparks(AreaSparks areaSparks) {
		CompleteStep();
	}

    private float GetCameraWorldOffset()
    {
        // Orthographic size is half the view height. E.g. size 5 with aspect 1.5 gives height 10
        // and width 15, and the result is the world x at screen point (15, 0).
        float screenheight = 2.0f * usedCamera.orthographicSize;
        float screenwidth = screenheight * usedCamera.aspect;
        return usedCamera.ScreenToWorldPoint(new Vector3(screenwidth, 0, 0)).x;
    }
}
