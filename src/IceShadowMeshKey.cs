using UnityEngine;

/// <summary>
/// Pairs a material with a static flag; with no Equals or GetHashCode overrides, instances compare
/// by reference.
/// </summary>
public class IceShadowMeshKey
{
    public bool isStatic;
    public Material mat;

    public IceShadowMeshKey(Material m, bool s)
    {
        isStatic = s;
        mat = m;
    }
}
