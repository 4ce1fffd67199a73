/*
 * Turns this object about its own pivot using yaw x and pitch y, and moves the main camera along
 * world z to zoom. It auto-spins until any key or mouse button is first held. From then on, a
 * left-button drag sets the angles unless the cursor is over a non-kinematic rigidbody. LateUpdate
 * applies the scroll wheel.
 */
using UnityEngine;

/// <summary>
/// 围绕目标缩放和旋转 (3D)
/// </summary>
[ExecuteInEditMode]
[AddComponentMenu("NorvaDex/Assist/RotateAndZoom")]
public class RotateAndZoom : MonoBehaviour
{
    private float xSpeed = 25.0f;
    private float ySpeed = 12.0f;
    private float rSpeed = 30f;
    /// <summary>
    /// Pitch limits in degrees, passed to ClampAngle.
    /// </summary>
    private float yMinLimit = -360;
    private float yMaxLimit = 360;
    /// <summary>
    /// Zoom limits; the camera's z ends up between -10 and -2.
    /// </summary>
    private float minDis = 2;
    private float maxDis = 10;
    private float wheelSpeed = 10;
    private bool roable = true;
    /// <summary>
    /// Never assigned here, so distance starts at 0 and the clamp in LateUpdate lifts it to minDis
    /// on the first frame.
    /// </summary>
    private float initDis;
    private float x = 0.0f;
    private float y = 0.0f;
    private float distance;
    private Quaternion rotation;
    private float damper = 4.0f;//阻尼系数

    public bool useDamper = false;

    void Start()
    {
        distance = initDis;

        rotation = Quaternion.Euler(y, x, 0);

        // Make the rigid body not change rotation
        if (this.rigidbody)
        {
            rigidbody.freezeRotation = true;
        }
    }

    void Update()
    {
        // Once cleared, roable is not set back anywhere, so auto-spin stops for good after the
        // first input.
        if (this.roable && Input.anyKey)
        {
            this.roable = false;
        }

        if (this.roable)
        {
            //自动旋转
            x -= Time.deltaTime * rSpeed;
            rotation = Quaternion.Euler(y, x, 0);

            return;
        }

        RaycastHit hit;

        // 取得鼠标点击对象 以及 判断是否有鼠标触碰对象
        Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 100f);

        // 如果鼠标点击区域存在运动物体，则视点不进行旋转
        if (hit.rigidbody != null && !hit.rigidbody.isKinematic)
        {
            return;
        }

        //监听鼠标左键按下执行视角变换
        if (Input.GetMouseButton(0))
        {
            //获取鼠标XY方向移动量
            var mouseX = Input.GetAxis("Mouse X") * xSpeed;
            var mouseY = Input.GetAxis("Mouse Y") * ySpeed;

            //对鼠标移动量进行判断
            if (Mathf.Abs(mouseX) > 1)
            {
                x -= mouseX;
                y += mouseY;

                y = ClampAngle(y, yMinLimit, yMaxLimit);
                //旋转后的效果
                rotation = Quaternion.Euler(y, x, 0);
            }
        }

        if (useDamper)
        {
            //实现涟漪阻尼效果
            transform.rotation = Quaternion.Lerp(transform.rotation, rotation
                , Time.deltaTime * damper);
        }
        else
        {
            transform.rotation = rotation;
        }
    }

    void LateUpdate()
    {
        //缩放
        distance -= Input.GetAxis("Mouse ScrollWheel") * wheelSpeed;
        distance = Mathf.Clamp(distance, minDis, maxDis);

        Vector3 dis;

        //阻尼效果
        if (useDamper)
        {
            dis = Camera.main.transform.position;
            // Only z is eased; the camera's x and y are kept.
            dis.z = Mathf.Lerp(Camera.main.transform.position.z, -distance, Time.deltaTime * damper);
        }
        else
        {
            dis = Camera.main.transform.position;
            dis.z = -distance;
        }

        Camera.main.transform.position = dis;
    }

    /// <summary>
    /// X/Y轴视角旋转限制
    /// </summary>
    /// <param name="angle"></param>
    /// <param name="min"></param>
    /// <param name="max"></param>
    /// <returns></returns>
    private static float ClampAngle(float angle, float min, float max)
    {
        // Wraps by at most one turn, then clamps. Example: 370 becomes 10.
        if (angle < -360)
        {
            angle += 360;
        }

        if (angle > 360)
        {
            angle -= 360;
        }

        return Mathf.Clamp(angle, min, max);
    }

    private Camera FindCamera()
    {
        if (this.camera)
        {
            return this.camera;
        }
        else
        {
            return Camera.main;
        }
    }
}
