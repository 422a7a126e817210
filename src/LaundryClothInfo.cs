/*
 * Holds the data each cloth carries through the laundry steps and switches between a hanged and an
 * unhanged visual. originalPos starts as the spawn position. Either visual may be unset, and a
 * missing one is skipped.
 */
using UnityEngine;

public class LaundryClothInfo : MonoBehaviour 
{
    public Vector3 originalPos;
    public ClothType type;
    public bool hasBeenDragged;
    public bool isSingle;
    public GameObject hangedCloth;
    public GameObject unhangedCloth;

    void Awake()
    {
        originalPos = transform.position;
    }

    public void ShowUnhangedCloth()
    {
        if (unhangedCloth != null)
        {
            unhangedCloth.SetActive(true);
        }
        if (hangedCloth != null)
        {
            hangedCloth.SetActive(false);
        }
    }

    public void ShowHangedCloth()
    {
        if (unhangedCloth != null)
        {
            unhangedCloth.SetActive(false);
        }
        if (hangedCloth != null)
        {
            hangedCloth.SetActive(true);
        }
    }
}
