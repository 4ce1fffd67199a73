using UnityEngine;

/// <summary>
/// Base of the Ice NGUI helpers (IceItemContainer, IceScrollPanel).
/// </summary>
public class IceBehaviour : MonoBehaviour
{
}
