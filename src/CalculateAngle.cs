/*
 * Gives the angle, in degrees, of the x-y slope between two points.
 */
using UnityEngine;

/// <summary>
/// 从三位坐标中计算出角度
/// </summary>
public class CalculateAngle : MonoBehaviour
{
    /// <summary>
    /// 从三位坐标中计算出角度
    /// </summary>
    public static float getAngle(Vector3 form,Vector3 to)
    {
        // Example: (0,0) to (1,1) gives a slope of 1, so 45.
        return radToDegree(Mathf.Atan((to.y - form.y) / (to.x - form.x)));
    }

    public static float radToDegree(float radians)
    {
        return (radians * 180) / Mathf.PI;
    }
}
