/*
 * Base for items in the scene: a type, a package point and an overridable availability flag, plus
 * setters for physics and rendering.
 */
using UnityEngine;

public class FeedRabbitsStuff : MonoBehaviour {

    public StuffType type;

    public Transform packagePoint;

    protected bool isAvailable = true;
    public virtual bool IsAvailable
    {
        get { return isAvailable; }
        set { isAvailable = value; }
    }

    public void SetKinematic(bool kinematic)
    {
        // Objects without a Rigidbody ignore the physics setters.
        if (null != this.rigidbody)
        {
            this.rigidbody.isKinematic = kinematic;
        }
    }

    public void SetUseGravity(bool useGravity)
    {
        if (null != this.rigidbody)
        {
            this.rigidbody.useGravity = useGravity;
        }
    }

    public void SetShader(string name)
    {
        MeshRenderer[] renderers = gameObject.GetComponentsInChildren<MeshRenderer>();
        foreach (MeshRenderer renderer in renderers)
        {
            // sharedMaterial edits the material asset itself, so every renderer sharing it changes
            // too, not only this object.
            renderer.sharedMaterial.shader = Shader.Find(name);
        }
    }

    public void SetShaderColor(Color color)
    {
        MeshRenderer[] renderers = gameObject.GetComponentsInChildren<MeshRenderer>();
        foreach (MeshRenderer renderer in renderers)
        {
            // The same shared-material effect applies to the _Color property.
            renderer.sharedMaterial.SetColor("_Color",color);
        }
    }
}
