/*
 * Runs a grocery-sorting round. Start builds a shuffled list of 12 distinct grocery ids drawn from
 * fixed ranges, spawns the first bag and sends the list to the CategorizeReferencesManager. Each
 * bag gets four groceries, which take their ids from the list in order. OnAttachedToSlot counts
 * the groceries placed in slots: placements 4 and 8 make the animal happy and spawn a new bag, and
 * the twelfth dispatches StageCleared. SetAnimal must run before the first placement, because
 * OnAttachedToSlot uses animal without checking it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CategorizeBagManager : DispatchingMonoBehaviour
{
    public GameObject groceryPrefab;
    public GameObject bagPrefab;

    private CategorizeBagScript parentBag;
    private CategorizeAnimalScript animal;
    /// <summary>
    /// Index of the next spawnList entry to hand out. It grows by bagSpace for each bag and is
    /// never reset.
    /// </summary>
    private int grocerySpawned = 0;
    public int[] spawnList;
    private int groceryAmount = 12;
    private int bagSpace = 4;
    private int attached = 0;

    private static int groceryCount = 23;

    // Use this for initialization
    void Start()
    {
        spawnList = new int[groceryAmount];
        GenerateRandomList();
        SpawnBag();

        var references = UnityObjectHelper.FindObjectByType<CategorizeReferencesManager>();
        AddEventListener(references.gameObject);
        // The references manager was added as a listener on the line above, so it receives
        // spawnList.
        DispatchMessage("SetReferences", spawnList);

        var doors = new List<CategorizeDoorScript>(UnityObjectHelper.FindObjectsByTypeAsList<CategorizeDoorScript>());
        doors.ForEach(door => AddEventListener(door.gameObject));
    }

    public void SetAnimal()
    {
        animal = UnityObjectHelper.FindObjectByType<CategorizeAnimalScript>();
    }

    private void SpawnBag()
    {
        GameObject bag = (GameObject)Instantiate(bagPrefab);
        bag.transform.parent = transform;
        parentBag = bag.GetComponent<CategorizeBagScript>();

        // Groceries are parented to parentBag, so this delayed spawn relies on parentBag still
        // being the new bag when it fires.
        Invoke("SpawnGrocery", 0.5f);
    }

     private void SpawnGrocery()
    {
        for (int i = 0; i < bagSpace; i++)
        {
            GameObject grocery = (GameObject)Instantiate(groceryPrefab);
            grocery.transform.parent = parentBag.transform;
            // Groceries stay kinematic inside the bag. The bag, which gets each grocery as a
            // listener just below, dispatches DisableKinematic when its animation ends.
            grocery.rigidbody.isKinematic = true;

            parentBag.AddEventListener(grocery);

            // Three bags of four use exactly the twelve entries of spawnList.
            grocery.GetComponent<CategorizeGroceryScript>().id = spawnList[grocerySpawned];
            grocery.GetComponent<CategorizeGroceryScript>().AddEventListener(gameObject);

            grocerySpawned++;
            AddEventListener(grocery);
        }
    }

    private void GenerateRandomList()
    {
        // Random.Range with ints excludes the upper bound. This gives 2 ids from 1–5, 3 from 6–11,
        // 2 from 12–15, 3 from 16–19 and 2 from 20–23. Id 0 is never drawn, so the array's
        // unfilled zeros never clash with a real id.
        spawnList[0] = GiveUniqueRandom(1, 6);
        spawnList[1] = GiveUniqueRandom(1, 6);
        spawnList[2] = GiveUniqueRandom(6, 12);
        spawnList[3] = GiveUniqueRandom(6, 12);
        spawnList[4] = GiveUniqueRandom(6, 12);
        spawnList[5] = GiveUniqueRandom(12, 16);
        spawnList[6] = GiveUniqueRandom(12, 16);
        spawnList[7] = GiveUniqueRandom(16, 20);
        spawnList[8] = GiveUniqueRandom(16, 20);
        spawnList[9] = GiveUniqueRandom(16, 20);
        spawnList[10] = GiveUniqueRandom(20, 24);
        spawnList[11] = GiveUniqueRandom(20, 24);

        Shuffle(spawnList);
    }

    private int GiveUniqueRandom(int min, int max)
    {
        // 100 marks a rejected draw. The loop draws again until the value matches no entry already
        // in spawnList. Every range holds more values than the number of draws made from it, so
        // the loop ends.
        int returnValue = 100;
        while (returnValue == 100)
        {
            returnValue = UnityEngine.Random.Range(min, max);
            for (int i = 0; i < groceryAmount; i++)
            {
                if (returnValue == spawnList[i])
                {
                    returnValue = 100;
                }
            }
        }
        return returnValue;
    }

    private void Shuffle(int[] array)
    {
        // Each position is swapped with a random position anywhere in the array.
        for (int i = 0; i < array.Length; i++) {
            int randomIndex = UnityEngine.Random.Range(0, array.Length);
            int tempNum = array[i];
            array[i] = array[randomIndex];
            array[randomIndex] = tempNum;
        }
    }

    private void OnAttachedToSlot(CategorizeGroceryCategory cat)
    {
        attached++;
        // With four groceries per bag, counts 2, 6 and 10 are halfway through a bag and make the
        // animal smile. Counts 4 and 8 finish a bag, so the next bag is spawned. Count 12 finishes
        // the third bag and clears the stage.
        if(attached == 2 || attached == 6 || attached == 10)
        {
            animal.ShowGentleSmile();
        }
        else if(attached == 4 || attached == 8)
        {
            animal.ShowHappy();
            SpawnBag();
        }

        else if(attached == groceryAmount)
        {
            DispatchMessage("StageCleared", null);
        }
    }
}
