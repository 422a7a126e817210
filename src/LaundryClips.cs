/*
 * Tracks which clips on a line are free and attaches clothes to them. A clip counts as free while
 * the collider on its LaundryDoubleCollidersConnection object is enabled. AddCloth parents the
 * cloth under the chosen clip collider, tweens it into place and disables that collider and its
 * neighbours, so the clip stops reporting as free. DisableCollider and ResetCollider are virtual
 * so that a subclass can widen the disabling and change the collider scale.
 */
using UnityEngine;

public class LaundryClips : MonoBehaviour 
{
    public GameObject clips;
    protected Collider curCollider;
    protected Vector3 localScale = new Vector3(1, 1, 1);
    float clothMovingTime = 0.3f;

    public float ClothMovingTime { get { return clothMovingTime; } }

    public bool HasAvailableClip()
    {
        LaundryDoubleCollidersConnection[] colliders = clips.GetComponentsInChildren<LaundryDoubleCollidersConnection>();
        foreach (LaundryDoubleCollidersConnection collider in colliders)
        {
            if (collider.gameObject.collider.enabled)
            {
                return true;
            }
        }
        return false;
    }

    public void AddCloth(GameObject cloth, Collider clipCollider)
    {
        // curCollider is set only for the length of this call, as the input to DisableCollider,
        // which subclasses override.
        curCollider = clipCollider;
        cloth.transform.parent = curCollider.gameObject.transform;
        MoveClothToSelectedClip(cloth);
        DisableCollider();
        curCollider = null;
    }

    protected virtual void DisableCollider()
    {
        
        (curCollider.GetComponent<BoxCollider>()).enabled = false;

        // if there is double colliders
        LaundryDoubleCollidersConnection col = curCollider.gameObject.GetComponent<LaundryDoubleCollidersConnection>();
        col.DisableColliders();
    }

    protected void MoveClothToSelectedClip(GameObject cloth)
    {
        iTweenParams param = new iTweenParams();
        param.isLocal = true;
        // The target is local, so the cloth ends just in front of its new parent clip.
        param.position = new Vector3(0, 0, 0.1f);
        param.time = clothMovingTime;
        iTween.MoveTo(cloth, param.ToHash());
    }

    protected virtual void ResetCollider()
    {
        BoxCollider[] colliders = gameObject.GetComponentsInChildren<BoxCollider>();
        foreach (BoxCollider collider in colliders)
        {
            collider.gameObject.transform.localScale = localScale;
        }
    }
}
