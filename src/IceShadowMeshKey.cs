/*
 * Pairs a material with a static flag, both set by the constructor.
 */
using UnityEngine;

public class IceShadowMeshKey
{
    public bool isStatic;
    public Material mat;

    public IceShadowMeshKey(Material mat, bool isStatic)
    {
        this.isStatic = isStatic;
        this.mat = mat;
    }
}
