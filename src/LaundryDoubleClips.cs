using UnityEngine;

/// <summary>
/// Double clips use thin colliders and also turn off the outer neighbours of both adjacent clips.
/// </summary>
public class LaundryDoubleClips : LaundryClips
{
    void Start()
    {
        curCollider = null;
        // This must be set before ResetCollider, which applies it, for example narrowing each
        // collider to 0.2 of its x scale.
        localScale = new Vector3(0.2f, 1, 1);
        ResetCollider();
    }

    protected override void DisableCollider()
    {
        // base has already turned off the direct neighbours; here the colliders one step further
        // out on each side are turned off too.
        base.DisableCollider();

        //For double clip there are two colliders need to disable
        
        BoxCollider previousBox = curCollider.GetComponent<LaundryDoubleCollidersConnection>().previousCollider;
        BoxCollider outerPreviousBox = previousBox != null ? previousBox.gameObject.GetComponent<LaundryDoubleCollidersConnection>().previousCollider : null;
        if (outerPreviousBox != null)
        {
            outerPreviousBox.enabled = false;
        }

        // At an end of the line a neighbour, or the one beyond it, is missing and is skipped; each
        // neighbour present has its own connection.
        BoxCollider nextBox = curCollider.GetComponent<LaundryDoubleCollidersConnection>().nextCollider;
        BoxCollider outerNextBox = nextBox != null ? nextBox.gameObject.GetComponent<LaundryDoubleCollidersConnection>().nextCollider : null;
        if (outerNextBox != null)
        {
            outerNextBox.enabled = false;
        }
    }
}
