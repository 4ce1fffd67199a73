// Stand-in for the spline package (Spline, SplineNode, SplineMesh): a straight polyline through
// the nodes' world positions, with t in 0..1 proportional to the distance along it.
using System.Collections.Generic;
using UnityEngine;

public class Spline : MonoBehaviour
{
    /// <summary>The length of a blank road: Global.NORMAL_ROAD_LEN.</summary>
    private const float BlankLength = 250f;

    public List<SplineNode> splineNodesArray = new List<SplineNode>();

    public float Length
    {
        get { return Total(Points()); }
    }

    public Vector3 GetPositionOnSpline(float t)
    {
        List<Vector3> p = Points();
        float along;
        int i = Segment(p, t, out along);
        float len = Vector3.Distance(p[i], p[i + 1]);
        return len > 0f ? Vector3.Lerp(p[i], p[i + 1], along / len) : p[i];
    }

    /// <summary>Faces along the segment at t, with the spline's up; its own rotation where there is no direction.</summary>
    public Quaternion GetOrientationOnSpline(float t)
    {
        List<Vector3> p = Points();
        float along;
        int i = Segment(p, t, out along);
        Vector3 dir = p[i + 1] - p[i];
        return dir.sqrMagnitude > 0f ? Quaternion.LookRotation(dir, transform.up) : transform.rotation;
    }

    /// <summary>The t of the point on the spline nearest to the given point (exact on a polyline, so iterations is unused).</summary>
    public float GetClosestPointParam(Vector3 point, int iterations)
    {
        List<Vector3> p = Points();
        float total = Total(p), walked = 0f, best = float.MaxValue, bestDist = 0f;
        for (int i = 0; i + 1 < p.Count; i++)
        {
            float len = Vector3.Distance(p[i], p[i + 1]);
            Vector3 dir = len > 0f ? (p[i + 1] - p[i]) / len : Vector3.zero;
            float along = Mathf.Clamp(Vector3.Dot(point - p[i], dir), 0f, len);
            float d = (p[i] + dir * along - point).sqrMagnitude;
            if (d < best)
            {
                best = d;
                bestDist = walked + along;
            }
            walked += len;
        }
        return total > 0f ? bestDist / total : 0f;
    }

    /// <summary>The nodes' world positions; without nodes a blank road along the forward axis.</summary>
    private List<Vector3> Points()
    {
        List<Vector3> p = new List<Vector3>();
        foreach (SplineNode node in splineNodesArray) p.Add(node.transform.position);
        if (p.Count == 0)
        {
            p.Add(transform.position);
            p.Add(transform.position + transform.forward * BlankLength);
        }
        if (p.Count == 1) p.Add(p[0]);
        return p;
    }

    /// <summary>The segment holding t (skipping zero-length ones) and the distance into it.</summary>
    private static int Segment(List<Vector3> p, float t, out float along)
    {
        along = Mathf.Clamp01(t) * Total(p);
        int i = 0;
        while (i + 2 < p.Count)
        {
            float len = Vector3.Distance(p[i], p[i + 1]);
            if (len > 0f && along <= len) break;
            along -= len;
            i++;
        }
        return i;
    }

    private static float Total(List<Vector3> p)
    {
        float total = 0f;
        for (int i = 0; i + 1 < p.Count; i++) total += Vector3.Distance(p[i], p[i + 1]);
        return total;
    }
}

public class SplineNode : MonoBehaviour
{
}

public class SplineMesh : MonoBehaviour
{
    public Vector2 xyScale = Vector2.one;
}
