/*
 * Switches a listed set of materials between a light-probe shader and an initial shader, and turns
 * light-probe use on the animal's renderers on or off to match. The switch to the light-probe
 * shader can also reset each material's color to white. OnDestroy switches back to the initial
 * shader and turns light-probe use off.
 */
using UnityEngine;
using System.Collections.Generic;

public class HouseAnimalShaderChanger : MonoBehaviour
{
    public Shader lightprobesShader;
    public Shader initialShader;

    public List<Material> changeableMaterials = new List<Material>();

    public bool adjustColorToWhite = true;

    /// <summary>
    /// Collected once in Awake from active children, so renderers added later are not toggled.
    /// </summary>
    private List<Renderer> animalRenderers = new List<Renderer>();
	
	void Awake()
	{
		animalRenderers = new List<Renderer>(GetComponentsInChildren<Renderer>());
    }

    public void OnSetShaderInitial()
    {
        SetInitialShaderOnMaterials();
        DisableRenderersForLightProbes();
    }

    public void OnSetShaderForLightProbes()
    {
        SetLightprobesShaderOnMaterials();
        EnableRenderersForLightProbes();
    }

    public void OnDestroy()
    {
        OnSetShaderInitial();
    }

    private void SetLightprobesShaderOnMaterials()
    {
        SetShaderOnMaterials(lightprobesShader, true);
    }

    private void SetInitialShaderOnMaterials()
    {
        SetShaderOnMaterials(initialShader, false);
    }

    /// <summary>
    /// The white reset runs only on the light-probe switch and only when adjustColorToWhite is set.
    /// Switching back does not restore the earlier color.
    /// </summary>
    private void SetShaderOnMaterials(Shader shader, bool adjustColor)
    {
        foreach (Material material in changeableMaterials)
        {
            material.shader = shader;

            if (adjustColor)
            {
                AdjustColorToWhite(material);   
            }
        }
    }

    private void AdjustColorToWhite(Material material)
    {
        if (adjustColorToWhite)
        {
            material.color = Color.white;
        }
    }

    private void DisableRenderersForLightProbes()
    {
        ToggleRenderersForLightProbes(false);
    }

    private void EnableRenderersForLightProbes()
    {
        ToggleRenderersForLightProbes(true);
    }

    private void ToggleRenderersForLightProbes(bool useLightProbes)
    {
        foreach (Renderer renderer in animalRenderers)
        {
            renderer.useLightProbes = useLightProbes;
        }
    }
}
