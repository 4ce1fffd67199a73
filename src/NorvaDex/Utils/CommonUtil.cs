using UnityEngine;

namespace NorvaDex.Utils
{
    /// <summary>
    /// 显示状态工具类</summary>
    public sealed class CommonUtil
    {
        private CommonUtil()
        {
        }

        /// <summary>
        /// Whether the object itself is set active, whatever its parents.</summary>
        static public bool GetActive(GameObject go)
        {
            return go.activeSelf;
        }

        /// <summary>
        /// Sets the object and every child under it.</summary>
        static public void SetActiveRecursively(GameObject go, bool active)
        {
            go.SetActiveRecursively(active);
        }

        /// <summary>
        /// Sets only the object itself.</summary>
        static public void SetActiveSelf(GameObject go, bool active)
        {
            go.SetActive(active);
        }
    }
}
