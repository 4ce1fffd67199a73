/*
 * Adds Transform extension methods that read or replace a single position axis or a single Euler
 * angle. They work in world space by default, or in the parent's local space when local is true.
 * Each setter reads the whole vector, swaps in the one value and assigns the vector back, because
 * Unity returns these properties as struct copies. They match DeObject's accessors but work on any
 * Transform without a wrapper.
 */
using UnityEngine;

namespace NorvaDex.Extensions
{
    public static class ExtTransform
    {
        /// <summary>
        /// 设置x坐标
        /// </summary>
        /// <param name="transform">transform</param>
        /// <param name="x">x值</param>
        /// <param name="local">是否使用局部</param>
        public static void SetX(this Transform transform, float x, bool local = false)
        {
            // Local space is relative to the parent; on an object with no parent both branches
            // give the same result.
            if (local)
            {
                Vector3 v = transform.localPosition;
                Vector3 vv = new Vector3(x, v.y, v.z);
                transform.localPosition = vv;
            }
            else
            {
                // Changing a field on the returned copy would not move the object, so a new vector
                // is assigned. For example, position (4, 0, 2) with x = 1 becomes (1, 0, 2).
                Vector3 v = transform.position;
                Vector3 vv = new Vector3(x, v.y, v.z);
                transform.position = vv;
            }
        }

        /// <summary>
        /// 获得x坐标
        /// </summary>
        /// <param name="transform">transform</param>
        /// <param name="local">是否使用局部</param>
        /// <returns>返回x值</returns>
        public static float GetX(this Transform transform, bool local = false)
        {
            // A null or destroyed Transform makes this throw, as it does in every method of this
            // class.
            if (local)
                return transform.localPosition.x;
            return transform.position.x;
        }

        /// <summary>
        /// 设置y坐标
        /// </summary>
        /// <param name="transform">transform</param>
        /// <param name="y">y值</param>
        /// <param name="local">是否使用局部</param>
        public static void SetY(this Transform transform, float y, bool local = false)
        {
            // Only y is replaced; x and z are written back with the values just read.
            if (local)
            {
                Vector3 v = transform.localPosition;
                Vector3 vv = new Vector3(v.x, y, v.z);
                transform.localPosition = vv;
            }
            else
            {
                Vector3 v = transform.position;
                Vector3 vv = new Vector3(v.x, y, v.z);
                transform.position = vv;
            }
        }

        /// <summary>
        /// 获得y坐标
        /// </summary>
        /// <param name="transform">transform</param>
        /// <param name="local">是否使用局部</param>
        /// <returns>返回y值</returns>
        public static float GetY(this Transform transform, bool local = false)
        {
            if (local)
                return transform.localPosition.y;
            return transform.position.y;
        }

        /// <summary>
        /// 设置z坐标
        /// </summary>
        /// <param name="transform">transform</param>
        /// <param name="z">z值</param>
        /// <param name="local">是否使用局部</param>
        public static void SetZ(this Transform transform, float z, bool local = false)
        {
            // In world space, Unity works out the new local position from the parent's transform.
            if (local)
            {
                Vector3 v = transform.localPosition;
                Vector3 vv = new Vector3(v.x, v.y, z);
                transform.localPosition = vv;
            }
            else
            {
                Vector3 v = transform.position;
                Vector3 vv = new Vector3(v.x, v.y, z);
                transform.position = vv;
            }
        }

        /// <summary>
        /// 得到坐标Z
        /// </summary>
        /// <param name="transform">transform</param>
        /// <param name="local">是否返回局部坐标</param>
        /// <returns>坐标Z</returns>
        public static float GetZ(this Transform transform, bool local = false)
        {
            if (local)
                return transform.localPosition.z;
            return transform.position.z;
        }

        /// <summary>
        /// 得到自身欧拉坐标X
        /// </summary>
        /// <param name="transform">transform</param>
        /// <param name="local">是否返回局部坐标</param>
        /// <returns>自身欧拉坐标X</returns>
        public static float GetRotateX(this Transform transform, bool local = false)
        {
            // Unity reports Euler angles derived from the stored rotation, in the range 0 to 360,
            // so a value set as -90 reads back as 270.
            if (local)
                return transform.localEulerAngles.x;
            return transform.eulerAngles.x;
        }

        /// <summary>
        /// 设置自身欧拉坐标X
        /// </summary>
        /// <param name="transform">transform</param>
        /// <param name="x">坐标X</param>
        /// <param name="local">是否设置局部坐标</param>
        public static void SetRotateX(this Transform transform, float x, bool local = false)
        {
            // The two unchanged angles are read back first. After one axis is set, the other two
            // may therefore differ from what was last set while still describing the same
            // rotation.
            if (local)
            {
                Vector3 v = transform.localEulerAngles;
                Vector3 vv = new Vector3(x, v.y, v.z);
                transform.localEulerAngles = vv;
            }
            else
            {
                Vector3 v = transform.eulerAngles;
                Vector3 vv = new Vector3(x, v.y, v.z);
                transform.eulerAngles = vv;
            }
        }

        /// <summary>
        /// 得到自身欧拉坐标Y
        /// </summary>
        /// <param name="transform">transform</param>
        /// <param name="local">是否返回局部坐标</param>
        /// <returns>自身欧拉坐标Y</returns>
        public static float GetRotateY(this Transform transform, bool local = false)
        {
            // Reads the angle from the rotation on every call; no value is cached.
            if (local)
                return transform.localEulerAngles.y;
            return transform.eulerAngles.y;
        }

        /// <summary>
        /// 设置自身欧拉坐标Y
        /// </summary>
        /// <param name="transform">transform</param>
        /// <param name="y">坐标Y</param>
        /// <param name="local">是否设置局部坐标</param>
        public static void SetRotateY(this Transform transform, float y, bool local = false)
        {
            // For example, local angles (10, 20, 30) with y = 45 become (10, 45, 30) before Unity
            // stores them as a rotation.
            if (local)
            {
                Vector3 v = transform.localEulerAngles;
                Vector3 vv = new Vector3(v.x, y, v.z);
                transform.localEulerAngles = vv;
            }
            else
            {
                Vector3 v = transform.eulerAngles;
                Vector3 vv = new Vector3(v.x, y, v.z);
                transform.eulerAngles = vv;
            }
        }

        /// <summary>
        /// 得到自身欧拉坐标Z
        /// </summary>
        /// <param name="transform">transform</param>
        /// <param name="local">是否返回局部坐标</param>
        /// <returns>自身欧拉坐标Z</returns>
        public static float GetRotateZ(this Transform transform, bool local = false)
        {
            if (local)
                return transform.localEulerAngles.z;
            return transform.eulerAngles.z;
        }

        /// <summary>
        /// 设置自身欧拉坐标Z
        /// </summary>
        /// <param name="transform">transform</param>
        /// <param name="z">坐标Z</param>
        /// <param name="local">是否设置局部坐标</param>
        public static void SetRotateZ(this Transform transform, float z, bool local = false)
        {
            // World-space angles include the parent's rotation and local ones do not, so the same
            // z gives a different result under a rotated parent.
            if (local)
            {
                Vector3 v = transform.localEulerAngles;
                Vector3 vv = new Vector3(v.x, v.y, z);
                transform.localEulerAngles = vv;
            }
            else
            {
                Vector3 v = transform.eulerAngles;
                Vector3 vv = new Vector3(v.x, v.y, z);
                transform.eulerAngles = vv;
            }
        }
    }
}
