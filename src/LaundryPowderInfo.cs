/*
 * Tags a powder box with its type and records its world position in Awake.
 */
using UnityEngine;

public class LaundryPowderInfo : MonoBehaviour
{
    public LaundryPowderType type;
    public Vector3 originalPos;

    private void Awake()
    {
        originalPos = transform.position;
    }
}
