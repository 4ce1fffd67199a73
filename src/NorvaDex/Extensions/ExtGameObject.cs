/*
 * Adds GetSafeComponent, which returns GetComponent's result for a MonoBehaviour type.
 */
using UnityEngine;

namespace NorvaDex.Extensions
{
    public static class ExtGameObject
    {
        public static T GetSafeComponent<T>(this GameObject obj) where T : MonoBehaviour
        {
            return obj.GetComponent<T>();
        }
    }
}
