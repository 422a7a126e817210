/*
 * Links a clip to the colliders on either side of it and to its front and back sprites. This lets
 * the clip switch its neighbours off, skipping any absent end, and play one animation on both
 * sprites.
 */
using UnityEngine;

public class LaundryDoubleCollidersConnection : MonoBehaviour 
{
    public LaundryClipColliderInfo clipColliderInfo;
    public BoxCollider previousCollider;
    public BoxCollider nextCollider;
    public tk2dAnimatedSprite frontSprite;
    public tk2dAnimatedSprite backSprite;

    public void DisableColliders()
    {
        if (previousCollider != null)
        {
            previousCollider.enabled = false;
        }
        if (nextCollider != null)
        {
            nextCollider.enabled = false;
        }
    }

    public void PlayClipAnimation(string animName)
    {
        frontSprite.Play(animName);
        backSprite.Play(animName);
    }
}
