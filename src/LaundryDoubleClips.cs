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
        (previousBox.gameObject.GetComponent<LaundryDoubleCollidersConnection>().previousCollider).enabled = false;

        // This assumes both neighbours exist and have their own connection, or it throws.
        BoxCollider nextBox = curCollider.GetComponent<LaundryDoubleCollidersConnection>().nextCollider;
        (nextBox.gameObject.GetComponent<LaundryDoubleCollidersConnection>().nextCollider).enabled = false;
    }
}
