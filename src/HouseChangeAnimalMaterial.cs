/*
 * Keeps an animal model's shaders in step with whether the scene has light probes. Each frame,
 * Update checks every material on the skinned mesh parts and both eye meshes. Without light
 * probes, it switches everything to the unlit lightmap shader when any part differs. With light
 * probes, it switches everything to the light-probe opaque shader when any part differs or has
 * probes off, then enables probes and sets the colour to white. The eye meshes are found through a
 * HouseAnimalEyes component on the same object.
 */
using UnityEngine;

public class HouseChangeAnimalMaterial : MonoBehaviour {

    /// <summary>
    /// Body parts use renderer.materials, which in Unity gives per-renderer material instances. The
    /// eyes use sharedMaterial, so eye changes reach every object sharing those materials.
    /// </summary>
    void ChangeShaderTo(string shaderName) 
    {
        SkinnedMeshRenderer[] animalParts = gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
        foreach (SkinnedMeshRenderer animalPart in animalParts) 
        {
            foreach (Material material in animalPart.materials) 
            {
                material.shader = Shader.Find(shaderName);
            }
        }

        // Each eye mesh is looked up under the bone HouseAnimalEyes references; a bone with no
        // MeshRenderer below it is skipped.
        HouseAnimalEyes eyes = gameObject.GetComponent<HouseAnimalEyes>();
        MeshRenderer eyeRenderer = eyes.leftEyeBone.GetComponentInChildren<MeshRenderer>();
        if(null != eyeRenderer)
        {
            eyeRenderer.sharedMaterial.shader = Shader.Find(shaderName);
        }
        eyeRenderer = eyes.rightEyeBone.GetComponentInChildren<MeshRenderer>();
        if(null != eyeRenderer)
        {
            eyeRenderer.sharedMaterial.shader = Shader.Find(shaderName);
        }
    }

    /// <summary>
    /// True when any body or eye material has a shader other than the unlit lightmap one; false
    /// when there are no parts and no eyes.
    /// </summary>
    bool NotAllUseUnlitMaterial()
    {
        bool result = false;
        SkinnedMeshRenderer[] animalParts = gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
        foreach (SkinnedMeshRenderer animalPart in animalParts) 
        {
            foreach (Material material in animalPart.materials) 
            {
                if(material.shader.name != "Mobile/Unlit (Supports Lightmap)")
                {
                    result = true;
                }
            }
        }

        HouseAnimalEyes eyes = gameObject.GetComponent<HouseAnimalEyes>();
        MeshRenderer eyeRenderer = eyes.leftEyeBone.GetComponentInChildren<MeshRenderer>();
        if(null != eyeRenderer && eyeRenderer.sharedMaterial.shader.name != "Mobile/Unlit (Supports Lightmap)")
        {
            result = true;
        }
        eyeRenderer = eyes.rightEyeBone.GetComponentInChildren<MeshRenderer>();
        if(null != eyeRenderer && eyeRenderer.sharedMaterial.shader.name != "Mobile/Unlit (Supports Lightmap)")
        {
            result = true;
        }
        return result;
    }

    /// <summary>
    /// Also true when any checked renderer has useLightProbes off. ChangeShaderTo does not change
    /// that flag, but SetColor does.
    /// </summary>
    bool NotAllUseLightProbesMaterial()
    {
        bool result = false;
        SkinnedMeshRenderer[] animalParts = gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
        foreach (SkinnedMeshRenderer animalPart in animalParts) 
        {
            foreach (Material material in animalPart.materials) 
            {
                if(material.shader.name != "obbetor/Light Probes/Opaque")
                {
                    result = true;
                }
            }
            if(!animalPart.useLightProbes)
            {
                result = true;
            }
        }

        HouseAnimalEyes eyes = this.gameObject.GetComponent<HouseAnimalEyes>();
        MeshRenderer eyeRenderer = eyes.leftEyeBone.GetComponentInChildren<MeshRenderer>();
        if(null != eyeRenderer)
        {
            if(eyeRenderer.sharedMaterial.shader.name != "obbetor/Light Probes/Opaque")
            {
                result = true;
            }
            if(!eyeRenderer.useLightProbes)
            {
                result = true;
            }
        }
        eyeRenderer = eyes.rightEyeBone.GetComponentInChildren<MeshRenderer>();
        if(null != eyeRenderer)
        {
            if(eyeRenderer.sharedMaterial.shader.name != "obbetor/Light Probes/Opaque")
            {
                result = true;
            }
            if(!eyeRenderer.useLightProbes)
            {
                result = true;
            }
        }

        return result;
    }

    /// <summary>
    /// Only body parts whose first shared material already uses the light-probe shader are changed,
    /// and only that material gets the colour. The eyes follow the same shader test.
    /// </summary>
    void SetColor(Color col)
    {
        SkinnedMeshRenderer[] animalParts = gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
        foreach (SkinnedMeshRenderer animalPart in animalParts) 
        {
            if(animalPart.sharedMaterial.shader.name == "obbetor/Light Probes/Opaque")
            {
                animalPart.useLightProbes = true;
                animalPart.sharedMaterial.SetColor("_Color", col);
            }
        }

        HouseAnimalEyes eyes = gameObject.GetComponent<HouseAnimalEyes>();
        MeshRenderer eyeRenderer = eyes.leftEyeBone.GetComponentInChildren<MeshRenderer>();
        if(null != eyeRenderer && eyeRenderer.sharedMaterial.shader.name == "obbetor/Light Probes/Opaque")
        {
            eyeRenderer.useLightProbes = true;
            eyeRenderer.sharedMaterial.SetColor("_Color", col);
        }
        eyeRenderer = eyes.rightEyeBone.GetComponentInChildren<MeshRenderer>();
        if(null != eyeRenderer && eyeRenderer.sharedMaterial.shader.name == "obbetor/Light Probes/Opaque")
        {
            eyeRenderer.useLightProbes = true;
            eyeRenderer.sharedMaterial.SetColor("_Color", col);
        }
    }

    void Update()
    {
        // The two conditions exclude each other, so at most one switch runs per frame. Once every
        // shader matches and SetColor has enabled light probes, both checks are false and Update
        // changes nothing.
        if (LightmapSettings.lightProbes == null && NotAllUseUnlitMaterial()) 
        {
            ChangeShaderTo("Mobile/Unlit (Supports Lightmap)");
        }

        if (LightmapSettings.lightProbes != null && NotAllUseLightProbesMaterial()) 
        {
            ChangeShaderTo("obbetor/Light Probes/Opaque");
            SetColor(Color.white);
        }
    }

}
