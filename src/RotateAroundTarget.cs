/*
 * Places this object on a path from startPosition to endPosition around target, chosen by a
 * progress value from 0 to 1, and can turn it toward target plus offset. computeCurve fits the
 * path for the current axis into cached parameters: a half ellipse when the two ends are level on
 * the first in-plane axis, a parabola otherwise. setPosition, also reached through curPosition,
 * reads those parameters, so the setters that change the ends call computeCurve first. The setters
 * do nothing without a target.
 */
using UnityEngine;

/// <summary>
/// 脚本控制相机旋转
/// </summary>

[AddComponentMenu("NorvaDex/Assist/RotateAroundTarget")]  
[ExecuteInEditMode]
public class RotateAroundTarget : MonoBehaviour
{
    [HideInInspector]
    public CommonEnum.Axis _rotateAxis = CommonEnum.Axis.Y; //旋转轴方向

    /// <summary>
    /// Progress along the path: 0 at the start, 1 at the end.
    /// </summary>
    [HideInInspector]
    public float position;

    [HideInInspector]
    public Vector3 offset;   //绕开该对象的偏移值

    [HideInInspector]
    public Vector3 endPosition;

    [HideInInspector]
    public Vector3 startPosition;

    public Transform target;    

    public bool inverseMoveDir;

    public bool isLookAt = true;

    /// <summary>
    /// When set, positions are added to target plus offset instead of target; the look-at aims at
    /// target plus offset either way.
    /// </summary>
    public bool isOffsetChangeRotatePoint = false;  //偏移量是否修改旋转点

    /// <summary>
    /// In the half-ellipse case, scales only the in-plane axis that gets the cosine, stretching the
    /// half circle away from the midpoint; 1 keeps it round.
    /// </summary>
    public float curvature = 1.0f;    //旋转曲率

    //mark 用于保存曲线方程参数
    private float aParam, bParam, rParam, x1Param, z1Param;

    void Awake()
    {
        // computeCurve reads target.position; without a target the curve waits for the setters.
        this.enabled = true;
        //create Curve
        if (target != null) computeCurve();
    }

    void Update()
    {
        
    }

    public float curPosition
    {
        get { return position; }
        // Assigning the property goes through setPosition, so it gets the same NaN handling and
        // clamping.
        set { setPosition(value); }
    }

    public void setPosition(float value, bool force = false)
    {
        // NaN or infinity keep the current progress; anything else is clamped to 0..1. Example:
        // 1.4 becomes 1.
        value = (float.IsNaN(value) || float.IsInfinity(value)) ? position : value;
        value = (value < 0.0f) ? 0.0f : ((value > 1.0f) ? 1.0f : value);

        if (target == null)
        {
            return;
        }

        // Exact comparison; setters pass force so that an unchanged progress still moves the
        // object.
        if (force == false && value == position)
        {
            return;
        }

        position = value;

        // 针对偏移量进行坐标变换
        Vector3 tpos = isOffsetChangeRotatePoint ? target.position + offset : target.position;

        Vector3 pos = this.transform.position;

        // 针对不同轴向起始和终止点进行摄像机运动位置的向量计算，从而保证与轴向进行正确的旋转
        float deltaX = 0.0f, deltaY = 0.0f, deltaZ = 0.0f, angle = 0.0f;

        switch (_rotateAxis)
        {
            case CommonEnum.Axis.X:
                // When the ends are level on the first in-plane axis, the path is a half circle of
                // radius rParam about their midpoint, swept from -π/2 to π/2. Example: position
                // 0.5 gives angle 0, the point curvature × r past the midpoint on that axis. An end
                // at a lower z than the start sweeps from π/2 to 3π/2, as the Y axis does.
                if (Mathf.Abs(this.endPosition.y - this.startPosition.y) < 0.001f)
                {
                    angle = Mathf.PI * position + (this.endPosition.z - this.startPosition.z < 0 ? Mathf.PI / 2 : -Mathf.PI / 2);

                    deltaY = curvature * rParam * Mathf.Cos(angle) + x1Param;
                    deltaZ = rParam * Mathf.Sin(angle) + z1Param;

                    deltaX = position * (endPosition.x - startPosition.x) + startPosition.x;
                }
                else
                {
                    // Otherwise x and y move linearly from start to end, and z follows the fitted
                    // parabola z = a·y² + b.
                    deltaX = position * (this.endPosition.x - this.startPosition.x) + this.startPosition.x;
                    deltaY = position * (this.endPosition.y - this.startPosition.y) + this.startPosition.y;
                    deltaZ = aParam * deltaY * deltaY + bParam;
                }

                pos.x = tpos.x + deltaX;
                pos.y = tpos.y + deltaY;
                pos.z = tpos.z + deltaZ;

                break;
            case CommonEnum.Axis.Y:
                // Example with rParam 2, a midpoint of 0 and the end at the higher z: progress 0
                // gives angle -π/2, x at 0 and z at -2. Progress 1 gives π/2 and z at +2. Progress
                // 0.5 gives angle 0 and x at curvature × 2.
                if (Mathf.Abs(this.endPosition.x - this.startPosition.x) < 0.001f)
                {
                    if (this.endPosition.z - this.startPosition.z < 0)
                    {
                        angle = Mathf.PI * position + Mathf.PI / 2;
                    }
                    else
                    {
                        angle = Mathf.PI * position - Mathf.PI / 2;
                    }

                    deltaX = curvature * rParam * Mathf.Cos(angle) + x1Param;
                    deltaZ = rParam * Mathf.Sin(angle) + z1Param;

                    deltaY = position * (endPosition.y - startPosition.y) + startPosition.y;
                }
                else
                {
                    // Otherwise x and y move linearly, and z follows the parabola z = a·x² + b.
                    deltaY = position * (this.endPosition.y - this.startPosition.y) + this.startPosition.y;
                    deltaX = position * (this.endPosition.x - this.startPosition.x) + this.startPosition.x;
                    deltaZ = aParam * deltaX * deltaX + bParam;
                }

                pos.y = tpos.y + deltaY;
                pos.x = tpos.x + deltaX;
                pos.z = tpos.z + deltaZ;
                break;
            default:
                // Same half ellipse, but in the x-y plane, with y taking the sine and z moving
                // linearly.
                if (Mathf.Abs(this.endPosition.x - this.startPosition.x) < 0.001f)
                {
                    // An end at a lower y than the start sweeps from π/2 to 3π/2.
                    angle = Mathf.PI * position + (this.endPosition.y - this.startPosition.y < 0 ? Mathf.PI / 2 : -Mathf.PI / 2);

                    deltaX = curvature * rParam * Mathf.Cos(angle) + x1Param;
                    deltaY = rParam * Mathf.Sin(angle) + z1Param;

                    deltaZ = position * (endPosition.z - startPosition.z) + startPosition.z;
                }
                else
                {
                    // Otherwise z and x move linearly, and y follows the parabola y = a·x² + b.
                    deltaZ = position * (this.endPosition.z - this.startPosition.z) + this.startPosition.z;
                    deltaX = position * (this.endPosition.x - this.startPosition.x) + this.startPosition.x;
                    deltaY = aParam * deltaX * deltaX + bParam;
                }

                pos.z = tpos.z + deltaZ;
                pos.x = tpos.x + deltaX;
                pos.y = tpos.y + deltaY;
                break;
        }

        // All three coordinates are rewritten, so nothing of the previous position remains.
        transform.position = pos;

        if (isLookAt)
        {   //始终让旋转对象看向当前目标
            // No world up is passed, so the LookAt default up vector is used.
            transform.LookAt(target.position + offset);
        }
    }

    //设定旋转轴方向
    public void SetRotateAxis(CommonEnum.Axis value)
    {
        if (_rotateAxis == value || target == null)
        {
            return;
        }

        _rotateAxis = value;

        // Refits the curve for the new axis; the object stays where it is until setPosition runs
        // again.
        this.computeCurve();
    }

    /// <summary>
    /// Fits the path in coordinates relative to the pivot. The parabola through both ends has a =
    /// (z2 − z1) / (y2² − y1²) and b = z1 − a·y1². Example: ends (1, 2) and (3, 10) give a = 1 and
    /// b = 1. Ends on either side at the same distance (y2² = y1²) give a = 0, a straight path.
    /// </summary>
    public void computeCurve()
    {
        float first_a = 0, first_b = 0, first_deltaX1 = 0, first_deltaX2 = 0;
        float first_deltaY1 = 0, first_deltaY2 = 0, first_deltaZ1 = 0, first_deltaZ2 = 0;
        // R stays 0 unless the half-circle case below applies.
        float z3 = 0, R = 0, x3 = 0;

        // 当前旋转对象的目标点 一定是偏移后的目标点
        Vector3 tpos = this.isOffsetChangeRotatePoint ? target.position + offset : target.position;

        switch (_rotateAxis)
        {
            case CommonEnum.Axis.X:
                first_deltaY1 = this.startPosition.y - tpos.y;
                first_deltaZ1 = this.startPosition.z - tpos.z;
                first_deltaY2 = this.endPosition.y - tpos.y;
                first_deltaZ2 = this.endPosition.z - tpos.z;

                // Midpoint of the two ends in the plane; setPosition adds it as the half-circle
                // centre.
                x3 = (first_deltaY1 + first_deltaY2) / 2;
                z3 = (first_deltaZ1 + first_deltaZ2) / 2;

                // 对起始点和终点进行差异判断，如果两个基本在一条直线上，则其运动曲线，为半圆,我们主要抽象的是球体上的一个重要截面的圆弧
                if (Mathf.Abs(first_deltaY1 - first_deltaY2) < 0.001f)
                {
                    //相同于绕圆周运动
                    R = Mathf.Abs(first_deltaZ2 - first_deltaZ1) / 2;
                }

                first_a = first_deltaY2 * first_deltaY2 == first_deltaY1 * first_deltaY1 ? 0 : (first_deltaZ2 - first_deltaZ1) / (first_deltaY2 * first_deltaY2 - first_deltaY1 * first_deltaY1);
                // b makes the parabola pass through the start point.
                first_b = first_deltaZ1 - first_a * first_deltaY1 * first_deltaY1;
                break;
            case CommonEnum.Axis.Y:
                first_deltaX1 = this.startPosition.x - tpos.x;
                first_deltaZ1 = this.startPosition.z - tpos.z;
                first_deltaX2 = this.endPosition.x - tpos.x;
                first_deltaZ2 = this.endPosition.z - tpos.z;

                x3 = (first_deltaX1 + first_deltaX2) / 2;
                z3 = (first_deltaZ1 + first_deltaZ2) / 2;

                // 对起始点和终点进行差异判断，如果两个基本在一条直线上，则其运动曲线，为半圆,我们主要抽象的是球体上的一个重要截面的圆弧
                if (Mathf.Abs(first_deltaX1 - first_deltaX2) < 0.001f)
                {
                    //相同于绕圆周运动
                    R = Mathf.Abs(first_deltaZ2 - first_deltaZ1) / 2;
                }

                first_a = first_deltaX2 * first_deltaX2 == first_deltaX1 * first_deltaX1 ? 0 : (first_deltaZ2 - first_deltaZ1) / (first_deltaX2 * first_deltaX2 - first_deltaX1 * first_deltaX1);
                first_b = first_deltaZ1 - first_a * first_deltaX1 * first_deltaX1;
                break;
            default:
                first_deltaX1 = this.startPosition.x - tpos.x;
                first_deltaY1 = this.startPosition.y - tpos.y;
                first_deltaX2 = this.endPosition.x - tpos.x;
                first_deltaY2 = this.endPosition.y - tpos.y;

                x3 = (first_deltaX1 + first_deltaX2) / 2;
                z3 = (first_deltaY1 + first_deltaY2) / 2;

                // 对起始点和终点进行差异判断，如果两个基本在一条直线上，则其运动曲线，为半圆,我们主要抽象的是球体上的一个重要截面的圆弧
                if (Mathf.Abs(first_deltaX1 - first_deltaX2) < 0.001f)
                {
                    R = Mathf.Abs(first_deltaY2 - first_deltaY1) / 2;
                }

                first_a = first_deltaX2 * first_deltaX2 == first_deltaX1 * first_deltaX1 ? 0 : (first_deltaY2 - first_deltaY1) / (first_deltaX2 * first_deltaX2 - first_deltaX1 * first_deltaX1);
                first_b = first_deltaY1 - first_a * first_deltaX1 * first_deltaX1;
                break;
        }

        this.aParam = first_a;
        this.bParam = first_b;

        this.rParam = R;
        this.x1Param = x3;
        this.z1Param = z3;
    }

    public void setOffset(Vector3 value)
    {
        if (target == null)
        {
            return;
        }

        offset = value;
        // force is needed because progress is unchanged, and setPosition would otherwise return
        // before moving the object.
        this.setPosition(position, true);
    }

    public void setStartPosition(Vector3 value)
    {
        if (target == null)
        {
            return;
        }

        startPosition = value;

        // The curve must be refitted before setPosition, which reads the cached parameters.
        this.computeCurve();

        this.setPosition(position, true);
    }

    public void setEndPosition(Vector3 value)
    {
        if (target == null)
        {
            return;
        }

        endPosition = value;

        // Same order as in setStartPosition: refit first, then reposition.
        this.computeCurve();

        this.setPosition(position, true);
    }
}
