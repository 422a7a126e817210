/*
 * Runs one lawn-mowing step by handling the messages dispatched by the mower, animal, bee, maze
 * and area sparks. A bee sting locks the mower for one second. Maze completion stops the animal
 * and the bee, locks the mower and starts the sparks. When the sparks stop, the step manager is
 * told a second later that the step is complete.
 */
using UnityEngine;

public class Game12Step1Old : MonoBehaviour {

    public AreaSparks areaSparks;
    public Transform AnimationPosition;
    public string animationName;

    private LawnMachine lawnMachine;
    private LawnAnimal lawnAnimal;
    private LawnBee lawnBee;
    private LawnMazeManager maze;
    private HouseAnimal houseAnimal;
    
    /// <summary>
    /// The animal must be found before PrepareAnimal runs, because PrepareAnimal hands it the house
    /// animal's mower point.
    /// </summary>
    private void PrepareStep ()
    {
        lawnMachine = GetComponentInChildren<LawnMachine>();
        lawnMachine.AddEventListener(gameObject);
        lawnAnimal = GetComponentInChildren<LawnAnimal>();
        lawnAnimal.AddEventListener(gameObject);
        lawnBee = GetComponentInChildren<LawnBee>();
        lawnBee.AddEventListener(gameObject);
        maze = GetComponentInChildren<LawnMazeManager>();
        maze.AddEventListener(gameObject);
        areaSparks.AddEventListener(gameObject);
        PrepareAnimal();
        lawnMachine.SetStartPosition(maze.getEntranceCellPosition());
    }
    
    private void StartStep ()
    {
    }
    
    private void PrepareAnimal ()
    {
        houseAnimal = UnityObjectHelper.FindObjectByType<HouseAnimal>();
        // Parenting under AnimationPosition and then resetting local position, rotation and scale
        // puts the house animal exactly on that anchor at unit scale.
        houseAnimal.transform.parent = AnimationPosition.transform;
        houseAnimal.transform.localPosition = Vector3.zero;
        houseAnimal.transform.localRotation = Quaternion.identity;
        houseAnimal.transform.localScale = Vector3.one;
        var animations = UnityObjectHelper.FindObjectByType<HouseAnimalAnimationsHolder>().GetAnimationsForAnimal(houseAnimal.animalType);
        houseAnimal.AddAnimationClips(animations);
        lawnAnimal.SetAnimalConnectPoint(houseAnimal.GetLawnMowerPoint());
    }

    private void OnCreateEntrance (LawnMazeManager maze)
    {
        Debug.Log("create");
        // The entrance can be created after PrepareStep, so the mower is moved onto the new
        // entrance cell again.
        lawnMachine.SetStartPosition(maze.getEntranceCellPosition());
    }

    private void OnPlayIdle ()
    {
        houseAnimal.CrossFadeAnimation("LawnPigIdle");
    }

    private void OnPlayMove ()
    {
        houseAnimal.CrossFadeAnimation("LawnPigMovLawn");
    }

    private void OnPlayPrick ()
    {
        houseAnimal.CrossFadeAnimation("LawnPigPricked");
    }

    private void OnCompleted (LawnMazeManager maze)
    {
        lawnAnimal.Stop();
        lawnBee.Stop();
        lawnMachine.LockMove(true);
        areaSparks.StartSparks();
    }

    private void OnBeeStingAnimal (LawnBee bee)
    {
        lawnAnimal.OnBeeSting();
        lawnMachine.LockMove(true);
        // Invoke calls the handler by its name after one second, so renaming OnAnimalPrickEnd
        // silently breaks the unlock.
        Invoke("OnAnimalPrickEnd", 1);
    }

    private void OnAnimalPrickEnd ()
    {
        lawnAnimal.OnPrickEnd();
        // Unlocking also starts the mower's temporary speed-up.
        lawnMachine.LockMove(false);
    }

    private void OnStopSparks ()
    {
        Invoke("StepCompeleted", 1);
    }

    private void StepCompeleted ()
    {
        UnityObjectHelper.FindObjectByType<GameStepManager>().StepComplete();
    }
}
