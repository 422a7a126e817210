/*
 * Unloading step controller that chains timed events. PrepareStep subscribes to the washing
 * machine, every child UnloadContainer and the area sparks. Opening the machine moves the camera
 * to a set pose over 2 s and slides child objects in after 1 s. Once every container is full, the
 * machine completes after 1 s and the sparks start 1 s later. One second after the sparks stop,
 * the step is reported complete.
 */
using UnityEngine;

public class Game16Step1 : MonoBehaviour {

    public AreaSparks areaSparks;

    public Transform cameraTraslatePosition;

    public LightProbes lightProbes;

    private UnloadWashingMachine washingMachine;

    private UnloadContainer[] containers;

	void StartStep () {
	
	}

    void PrepareStep()
    {
        washingMachine = UnityObjectHelper.FindObjectByType<UnloadWashingMachine>();
        washingMachine.AddEventListener(gameObject);

        // containers is filled here, so OnContainerFull needs PrepareStep to have run first.
        containers = GetComponentsInChildren<UnloadContainer>();
        for (int i = 0; i < containers.Length; ++i)
        {
            containers[i].AddEventListener(gameObject);
        }

        areaSparks.AddEventListener(gameObject);

        LightmapSettings.lightProbes = lightProbes;
    }

    private void OnMachineOpen(UnloadWashingMachine washingMachine)
    {
        iTween.MoveTo(Camera.main.gameObject, cameraTraslatePosition.position, 2f);
        iTween.RotateTo(Camera.main.gameObject, cameraTraslatePosition.rotation.eulerAngles, 2f);
        Invoke("MoveObjectIn", 1f);
    }

    private void MoveObjectIn()
    {
        UnloadMoveInObject[] objs = gameObject.GetComponentsInChildren<UnloadMoveInObject>();
        for (int i = 0; i < objs.Length; ++i)
        {
            objs[i].OnMoveIn();
        }
    }

    private void OnDestroy()
    {
    }

    private void OnContainerFull(UnloadContainer container)
    {
        // Recounts every full container on each report rather than using the sender alone.
        int count = 0;
        for (int i = 0; i < containers.Length; ++i)
        {
            if (containers[i].IsFull())
            {
                count++;
            }
        }
        if (count == containers.Length)
        {
            // Example: if the last container fills at time t, the machine completes at t+1 and the
            // sparks start at t+2.
            Invoke("OnCompleted", 1f);
        }
    }

    private void OnCompleted()
    {
        washingMachine.OnComplete();
        Invoke("StartSparks", 1f);
    }

    private void StartSparks()
    {
        areaSparks.StartSparks();
    }

    private void OnStopSparks()
    {
        Invoke("StepCompeleted", 1f);
    }

    private void StepCompeleted()
    {
        UnityObjectHelper.FindObjectByType<GameStepManager>().StepComplete();
    }
}
