/*
 * Static helpers over Unity physics: a raycast from the main camera through the mouse that returns
 * the hit point, an XZ-only test of a point against Bounds, and an explosion force on rigidbodies
 * within a sphere.
 */
using UnityEngine;

namespace NorvaDex.Utils
{
    /// <summary>
    /// 物理工具类</summary>
    public sealed class PhysicsUtil
    {

        static private Ray ray;

        static private RaycastHit hit;

        private PhysicsUtil()
        {
        }

        /// <summary>
        /// 得到射线碰撞交点</summary>
        static public Vector3 GetPhyWorldPoint(float dis = 10000)
        {
            // Stays Vector3.zero when nothing is hit within dis, so a miss and a hit at the origin
            // look the same.
            Vector3 _result = Vector3.zero;
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            hit = new RaycastHit();
            if (Physics.Raycast(ray, out hit, dis))
            {
                _result = hit.point;
            }
            return _result;
        }

        /// <summary>
        /// 判断点是否在长方体的XZ范围内</summary>
        static public bool IsPointInBoundsXZ(Bounds _bounds, Vector3 _point)
        {
            bool _result = false;
            Vector3 _box_min = _bounds.min;
            Vector3 _box_max = _bounds.max;
            // Y is ignored and edges count as inside: point (5, 99, 0) against min (0,0,0) and max
            // (5,1,5) gives true.
            if (_point.x >= _box_min.x && _point.x <= _box_max.x && _point.z >= _box_min.z && _point.z <= _box_max.z)
            {
                _result = true;
            }
            return _result;
        }

        /// <summary>
        /// 给范围内的刚体添加一个爆炸力</summary>
        static public void AddExpoForce(Vector3 pos, float power, float radius = 30.0F, float upwardsModifier = 2.0f, ForceMode mode = ForceMode.Impulse)
        {
            Collider[] colliders = Physics.OverlapSphere(pos, radius);
            foreach (Collider col in colliders)
            {
                // Colliders without a rigidbody are skipped.
                if (col == null || col.rigidbody == null) continue;
                col.rigidbody.AddExplosionForce(power, pos, radius, upwardsModifier, mode);
            }
        }
    }
}
