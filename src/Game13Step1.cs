/*
 * Runs the window-cleaning step. PrepareStep fetches the house animal, scales it by 1.5, turns it
 * along z toward the camera's depth, sets it to idle and attaches it under the animal point.
 * StartStep then wires the messages: this step listens to the area sparks and the stain, and the
 * cloth listens to this step. When the stain is destroyed, the background animal jumps, sparks
 * start and the cloth is sent MoveToBucket. When the sparks stop, the step reports completion.
 */
using UnityEngine;

public class Game13Step1 : DispatchingMonoBehaviour {
    private GameStepManager gm;
    private AreaSparks areaSparks;
    private CleanWindowClothScript cloth;
    private CleanWindowAnimalPoint animalPoint;
    private HouseAnimal bgAnimal;
    
    void StartStep() {
        gm = UnityObjectHelper.FindObjectByType<GameStepManager>();
        areaSparks = GetComponentInChildren<AreaSparks>();
        areaSparks.AddEventListener(gameObject);
        cloth = UnityObjectHelper.FindObjectByType<CleanWindowClothScript>();
        AddEventListener(cloth.gameObject);
        
        CleanWindowStainScript stain = GetComponentInChildren<CleanWindowStainScript>();
        stain.AddEventListener(gameObject);
    }
    
    void PrepareStep() {
        bgAnimal = FindAndPrepareHouseAnimal();
        bgAnimal.AddEventListener(gameObject);

        animalPoint = GetComponentInChildren<CleanWindowAnimalPoint>();
        animalPoint.AttachAnimal(bgAnimal);
    }
    
    private HouseAnimal FindAndPrepareHouseAnimal() {
        HouseAnimal animal = UnityObjectHelper.FindObjectByType<HouseAnimal>();
        animal.transform.localScale = 1.5f * Vector3.one;
        RotateAnimalTowardsCamera(animal);
        animal.PlayAnimation("Idle");
        return animal;
    }
    
    /// <summary>
    /// The target is the animal's position with z changed by ModifyZ to the camera's z, so only z
    /// can differ and forward points straight along the z axis.
    /// </summary>
    private void RotateAnimalTowardsCamera(HouseAnimal animal) {
        Vector3 cameraPosition = GetComponent<GameStepInfo>().camera.transform.position;
        cameraPosition = Vector3Helper.ModifyZ(animal.transform.position, cameraPosition.z);
        Vector3 newForward = (cameraPosition - animal.transform.position).normalized;
        animal.transform.forward = newForward;
    }
    
    /// <summary>
    /// gm is assigned only in StartStep, so completing the step depends on StartStep having run.
    /// </summary>
    void CompleteStep() {
        gm.StepComplete();
        Debug.Log("Step Completed");
    }
    
    void OnStainDestroy() {
        UnityObjectHelper.FindObjectByType<CleanWindowBGAnimalScript>().JumpUp();
        areaSparks.StartSparks();
        DispatchMessage("MoveToBucket");
    }
    
    /// <summary>
    /// The sparks argument is not read; any stop completes the step.
    /// </summary>
    void OnStopSparks(AreaSparks areaSparks) {
        CompleteStep();
    }
}
