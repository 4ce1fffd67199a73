/*
 * Places this object on a circle around target, in the plane normal to _rotateAxis, keeping its
 * coordinate along that axis; it can also turn the object to look at target plus offset. angle is
 * in radians. setAngle, also reached through the curAngle property, fits the angle into angleRange
 * and computes the position; the other setters store their value and then call setAngle. With
 * isMouseOn, a left-button flick starts a Go tween of curAngle whose length and reach come from
 * the drag speed. LookAtTarget reads the angle back from the current position.
 */
using System;
using UnityEngine;


/// <summary>
/// 主摄像机自动绕对象旋转控制器脚本
/// </summary>

[AddComponentMenu("NorvaDex/Assist/RotateAroundObj")]
[ExecuteInEditMode]
public class RotateAroundObj : MonoBehaviour
{
    public Transform target;

    /// <summary>
    /// Radians, because setAngle passes it to Mathf.Sin and Mathf.Cos.
    /// </summary>
    [HideInInspector]
    public float angle;                     //当前角度
    [HideInInspector]
    public Vector2 angleRange;

    [HideInInspector]
    public Vector3 offset;  //绕开该对象的偏移值

    [HideInInspector]
    public float dis;       //摄像机和绕转物体中点的距离

    [HideInInspector]
    public bool isMouseOn = false;					            //是否允许拖拽交互

    [HideInInspector]
    public bool inverseMouseDir = false;

    [HideInInspector]
    public CommonEnum.Axis _rotateAxis = CommonEnum.Axis.Y;		//指定旋转轴

    public bool isLookAt = true;

    public Vector3 lookAtWorldUp = Vector3.up;	//相机旋转注视方向	

    //如果该值可改变，则会导致整个对象的水平移动
    [HideInInspector]
    public CommonEnum.Axis rotateMoveDir = CommonEnum.Axis.Y;

    [HideInInspector]
    public Vector2 angleDeltaDisRate = Vector2.zero;

    [HideInInspector]
    public float mouseMomentum = 3f;                                 // 鼠标动量，影响滑动效果       

    private float delta;
    private Vector3 _targetPos;
    private Vector3 mousePosition;
    private bool mouseDown = false;                                 // 鼠标此时是否处在按下状态
    private Vector3 mouseDownPosition;
    private float mouseDownTime;

    public bool TestLookAt = false;

    public bool Loop = false;   // 是否循环旋转

    void Awake()
    {
        this.enabled = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (isMouseOn)
        {
            if (target == null)
            {
                // Mouse mode needs a target, so Update throws on each frame until one is set.
                throw new Exception("Target must be setted an object!");
            }

            mousePosition = Input.mousePosition;

            if (mouseDown && Input.GetMouseButtonUp(0))
            {
                // User has just let go the mouse	    	
                this.mouseDown = false;

                // j角度变化速度
                Vector3 deltaAngle = (mouseDownPosition - this.mousePosition) / (Time.realtimeSinceStartup - mouseDownTime);

                // 角度变化加速度
                Vector3 deltaMove = deltaAngle * this.mouseMomentum;

                // 滑动动作会慢慢减速的动画时间，根据加速度计算
                float duration = 0;

                // X/Y/Z 三个方向距离变化的角度
                float delta = 0;


                float range = this.angleRange.y - this.angleRange.x;

                // Only the component on rotateMoveDir is used. Its speed × momentum / 1000 gives
                // the tween length in seconds, and its speed over the screen size on that axis,
                // times the range width, gives the angle step. Example on Y: a 300 px upward drag
                // in 0.5 s gives -600 px/s, a 1.8 s tween and, on a 1080 px tall screen with a
                // range of π, a step of about -1.75 rad.
                switch (rotateMoveDir)
                {
                    case CommonEnum.Axis.X:
                        duration = (deltaMove.x < 0f ? -deltaMove.x : deltaMove.x) * 0.001f;
                        delta = deltaAngle.x / Screen.width * range;
                        break;
                    case CommonEnum.Axis.Y:
                        duration = (deltaMove.y < 0f ? -deltaMove.y : deltaMove.y) * 0.001f;
                        delta = deltaAngle.y / Screen.height * range;
                        break;
                    case CommonEnum.Axis.Z:
                        duration = (deltaMove.z < 0f ? -deltaMove.z : deltaMove.z) * 0.001f;
                        delta = deltaAngle.z / (Screen.width > Screen.height ? Screen.width : Screen.height) * range;
                        break;
                }

                /*初始化动作配置*/
                Go.killAllTweensWithTarget(this);   //销毁该对象当前所有运动状态，防止动作叠加               

                // Tweens the curAngle property by name, so each tween step goes through setAngle
                // and its range rules.
                Go.to(this, duration, new GoTweenConfig()
                    .floatProp("curAngle", angle + (inverseMouseDir ? -delta : delta)));            
                    
            }
            else if (Input.GetMouseButtonDown(0))
            {
                // 处理鼠标点击行为

                mouseDown = true;
                mouseDownPosition = this.mousePosition;
                mouseDownTime = Time.realtimeSinceStartup;
            }
        }

        if (TestLookAt)
        {
            // One-shot: setting TestLookAt in the inspector resyncs angle from the current
            // position, and the flag then clears itself.
            this.LookAtTarget();

            switch (_rotateAxis)
            {
                case CommonEnum.Axis.X:               
                    break;
                case CommonEnum.Axis.Y:
                    break;
                case CommonEnum.Axis.Z:
                    break;
            }

            TestLookAt = false;
        }
    }

    public float curAngle
    {
        get { return angle; }
        set { setAngle(value); }
    }

    public void setAngle(float value, bool force = false)
    {
        // NaN or infinity keep the current angle.
        value = (float.IsNaN(value) || float.IsInfinity(value)) ? angle : value;

        if (Loop)
        {
            //循环播放
            value = value < angleRange.x ? angleRange.y : (value > angleRange.y ? angleRange.x : value);
        }
        else
        {
            value = value < angleRange.x ? angleRange.x : (value > angleRange.y ? angleRange.y : value);            
        }

        if (target == null)
        {
            return;
        }

        // Without force, a value approximately equal to the current angle leaves the object where
        // it is.
        if (force == false && Mathf.Approximately(value, angle))
        {
            return;
        }

        angle = value;

        Vector3 tpos = target.position;
        Vector3 pos = this.transform.position;

        // The distance in the plane is taken once; after that, dis stays fixed until setDistance
        // changes it.
        dis = dis > 0 ? dis : GetDis();

        float delta = dis;

        // Example: dis 5, range (0, π), rate (0, 1) and value π/2 give a radius of 5 + π/2 ≈ 6.57.
        delta += (angleRange.y - value) * this.angleDeltaDisRate.y + (angleRange.x - value) * this.angleDeltaDisRate.x;

        // Only the two coordinates in the rotation plane are written; the coordinate along
        // _rotateAxis is kept from the current position.
        switch (_rotateAxis)
        {
            case CommonEnum.Axis.X:
                if (rotateMoveDir == CommonEnum.Axis.Y)
                {
                    pos.y = tpos.y + delta * Mathf.Sin(value);
                    pos.z = tpos.z + delta * Mathf.Cos(value);
                }
                else
                {
                    pos.y = tpos.y + delta * Mathf.Cos(value);
                    pos.z = tpos.z + delta * Mathf.Sin(value);
                }
                break;
            case CommonEnum.Axis.Y:
                if (rotateMoveDir == CommonEnum.Axis.X)
                {
                    pos.x = tpos.x + delta * Mathf.Sin(value);
                    pos.z = tpos.z + delta * Mathf.Cos(value);
                }
                else
                {
                    pos.x = tpos.x + delta * Mathf.Cos(value);
                    pos.z = tpos.z + delta * Mathf.Sin(value);
                }
                break;
            default:
                if (rotateMoveDir == CommonEnum.Axis.X)
                {
                    pos.x = tpos.x + delta * Mathf.Sin(value);
                    pos.y = tpos.y + delta * Mathf.Cos(value);
                }
                else
                {
                    pos.x = tpos.x + delta * Mathf.Cos(value);
                    pos.y = tpos.y + delta * Mathf.Sin(value);
                }
                break;
        }

        transform.position = pos;

        if (isLookAt)
        {   //始终让旋转对象看向当前目标
            // lookAtWorldUp sets which way is up while facing the target, and so the roll.
            transform.LookAt(target.position + offset, lookAtWorldUp);
        }
    }

    /// <summary>
    /// Distance from target measured only in the plane normal to _rotateAxis, so the offset along
    /// the axis is ignored. Example: axis Y and an offset of (3, 7, 4) give 5.
    /// </summary>
    public float GetDis()
    {
        float deltaX = 0;
        float deltaY = 0;

        Vector3 pos = transform.position;
        Vector3 tpos = target.position;

        switch (_rotateAxis)
        {
            case CommonEnum.Axis.X:
                deltaX = pos.y - tpos.y;
                deltaY = pos.z - tpos.z;
                break;
            case CommonEnum.Axis.Y:
                deltaX = pos.x - tpos.x;
                deltaY = pos.z - tpos.z;
                break;
            default:
                deltaX = pos.x - tpos.x;
                deltaY = pos.y - tpos.y;
                break;
        }

        return Mathf.Sqrt(deltaX * deltaX + deltaY * deltaY);
    }

    /// <summary>
    /// 相机始终观察目标
    /// </summary>
    public void LookAtTarget()
    {
        transform.LookAt(target.position + offset, lookAtWorldUp);

        float deltaX = 0;
        float deltaY = 0;

        Vector3 pos = transform.position;
        Vector3 tpos = target.position;

        // The axis pairs mirror setAngle, so Atan2(deltaX, deltaY) returns the angle setAngle
        // would have used for this position, in -π..π and not clamped to angleRange. Example: axis
        // Y, rotateMoveDir X and an offset of (1, 0, 0) give π/2, and setAngle's sin(π/2) puts x
        // back at +1.
        switch (_rotateAxis)
        {
            case CommonEnum.Axis.X:
                if (rotateMoveDir == CommonEnum.Axis.Y)
                {
                    deltaX = pos.y - tpos.y;
                    deltaY = pos.z - tpos.z;
                }
                else
                {
                    deltaY = pos.y - tpos.y;
                    deltaX = pos.z - tpos.z;
                }
                break;
            case CommonEnum.Axis.Y:
                if (rotateMoveDir == CommonEnum.Axis.X)
                {
                    deltaX = pos.x - tpos.x;
                    deltaY = pos.z - tpos.z;
                }
                else
                {
                    deltaY = pos.x - tpos.x;
                    deltaX = pos.z - tpos.z;
                }
                break;
            default:
                if (rotateMoveDir == CommonEnum.Axis.X)
                {
                    deltaX = pos.x - tpos.x;
                    deltaY = pos.y - tpos.y;
                }
                else
                {
                    deltaY = pos.x - tpos.x;
                    deltaX = pos.y - tpos.y;
                }
                break;
        }

        angle = Mathf.Atan2(deltaX, deltaY);
    }

    /// <summary>
    /// 指定转轴方向
    /// </summary>
    /// <param name="value">Value.</param>
    public void SetRotateAxis(CommonEnum.Axis value)
    {
        // After the switch, the radius is measured again in the new plane and passed to
        // setDistance.
        if (target == null || _rotateAxis == value)
        {
            return;
        }

        _rotateAxis = value;

        this.setDistance(GetDis());
    }

    public void setOffset(Vector3 value)
    {
        if (target == null)
        {
            return;
        }

        offset = value;

        this.setAngle(angle);
    }

    public void setAngleRange(Vector2 value)
    {
        if (target == null)
        {
            return;
        }

        if (value.y < value.x)
        {
            throw new Exception("Angle Range's Y value must be greater then the X value!");
        }

        angleRange = value;

        // If the current angle falls outside the new range, setAngle clamps or wraps it and moves
        // the object.
        this.setAngle(angle);
    }

    public void setAngleDeltaDisRate(Vector2 value)
    {
        if (target == null)
        {
            return;
        }

        angleDeltaDisRate = value;

        setAngle(angle);
    }

    public void setDistance(float value)
    {
        // Approximately equal distances are ignored.
        if (target == null || Mathf.Approximately(dis, value))
        {
            return;
        }

        dis = value;

        this.setAngle(angle);
    }
}
