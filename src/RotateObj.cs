/*
 * Spins the object every frame around world axes at per-axis speeds that decay toward a resting
 * speed, and, when mouseEnabled is set, lets a left-button drag that starts on the object speed up
 * that spin. Update calls _AutoRotate, which reads the mouse first, creating the collider on
 * demand through setColliderType, and turns drag distance over elapsed time into rotateSpeed. It
 * then damps each speed toward originRotateSpeed, which Awake captures as the resting speed, and
 * rotates by rotateAngle times deltaTime. setColliderType keeps a single collider kind on the
 * object, destroying the other kinds and reusing or adding the chosen one.
 */
using UnityEngine;
using static CommonEnum;

public class RotateObj : MonoBehaviour
{

    /// <summary>
    /// 每帧衰减的调节速度
    /// </summary>
    public float damping = 0.98f;

    /// <summary>
    /// 物体转动预期的数量级
    /// </summary>
    public float mouseMomentum = 3f;

    /// <summary>
    /// 预期的数量级
    /// </summary>
    public Vector3 rotateAngle = Vector3.one;

    /// <summary>
    /// 每个角度方向上的数量系数
    /// </summary>
    public Vector3 rotateSpeed = Vector3.zero;

    /// <summary>
    /// 记录transform的临时实例化
    /// </summary>
    private Transform m_trans;
    /// <summary>
    /// 记录点击与抬起的状态
    /// </summary>
    private bool mouseDown = false;

    /// <summary>
    /// 记录鼠标的瞬时位置
    /// </summary>
    private Vector3 mousePosition;
    /// <summary>
    /// 点击时的位置，为一个定位，是一次点击行为中一个独立量
    /// </summary>
    private Vector3 mouseDownPosition;

    private Vector3 _mouseDownPosition;

    private float _mouseDownTime;
    /// <summary>
    /// 点击时的时间
    /// </summary>
    private float mouseDownTime;

    private Vector3 originRotateSpeed;
    public Camera _camera;

    /// <summary>
    /// 自动创建的碰撞体组件
    /// </summary>
    [HideInInspector]
    public Collider coli;

    /// <summary>
    /// 碰撞体类型
    /// </summary>
    public ColliderType colliderType = ColliderType.Mesh;

    /// <summary>
    /// 是否开启鼠标拖拽转动功能
    /// </summary>
    public bool mouseEnabled = false;

    void Awake()
    {

        // Awake still runs when the component starts disabled, so turning it on here makes sure
        // Update spins the object.
        enabled = true;
        m_trans = transform;

        originRotateSpeed = rotateSpeed;
        // When no camera is assigned the main camera is used; it casts the click ray in the
        // mouse-down branch.
        _camera = _camera == null ? Camera.main : _camera;

        // If any component of the inspector speed is negative, the whole resting speed is replaced
        // by (1,1,1), not just that axis.
        if (originRotateSpeed.x < 0 || originRotateSpeed.y < 0 || originRotateSpeed.z < 0)
        {
            originRotateSpeed = Vector3.one;
        }
    }

    void Update()
    {
        _AutoRotate();
    }

    void _AutoRotate()
    {

        Vector3 dinertia;
        Vector3 realpoint;
        if (mouseEnabled)
        {

            mousePosition = Input.mousePosition;
            if (coli == null)
            {
                setColliderType(colliderType);
            }
            if (mouseDown && Input.GetMouseButtonUp(0))
            {

                mouseDown = false;

                // Release uses the whole drag from press to release. Example: dragging left from
                // x=100 to x=40 in 0.5 s with mouseMomentum 3 gives (60*3)/0.5 = 360 on x, so
                // rotateSpeed.y and rotateSpeed.z each gain 180 over their resting speed, and
                // rotateSpeed.x gains nothing, because Input.mousePosition has z = 0.
                dinertia = (mouseDownPosition - mousePosition) * mouseMomentum / (Time.realtimeSinceStartup - mouseDownTime);

                rotateSpeed.x = originRotateSpeed.x + (dinertia.y + dinertia.z) * 0.5f;
                rotateSpeed.y = originRotateSpeed.y + (dinertia.x + dinertia.z) * 0.5f;
                rotateSpeed.z = originRotateSpeed.z + (dinertia.x + dinertia.y) * 0.5f;
            }
            else if (mouseDown && !Input.GetMouseButtonDown(0))
            {
                // While the button is held, speed follows only the motion since the last frame,
                // because the underscored position and time are reset at the end of this branch;
                // the release branch instead uses the press position and time.
                realpoint = (_mouseDownPosition - mousePosition) * mouseMomentum / (Time.realtimeSinceStartup - _mouseDownTime);
                rotateSpeed.x = originRotateSpeed.x + (realpoint.y + realpoint.z) * 0.5f;
                rotateSpeed.y = originRotateSpeed.y + (realpoint.x + realpoint.z) * 0.5f;
                rotateSpeed.z = originRotateSpeed.z + (realpoint.x + realpoint.y) * 0.5f;


                _mouseDownPosition = mousePosition;
                _mouseDownTime = Time.realtimeSinceStartup;
            }
            else if (Input.GetMouseButtonDown(0))
            {
                // The test uses the collider's world-space axis-aligned bounds, not its exact
                // shape, so a press near the object but inside its box still starts a drag.
                if (coli.bounds.IntersectRay(_camera.ScreenPointToRay(mousePosition)))
                {
                    mouseDown = true;
                    //实际上c#中结构体的赋值都是全量复制，无论简单赋值还是数组赋值，因此他们是一个新的内存空间
                    mouseDownPosition = mousePosition;
                    mouseDownTime = Time.realtimeSinceStartup;

                    _mouseDownPosition = mousePosition;
                    _mouseDownTime = Time.realtimeSinceStartup;
                }
            }

        }


        Vector3 radangle = rotateAngle * Time.deltaTime;

        // Capping damping at 1 keeps the per-frame multiply from increasing a speed.
        damping = damping > 1 ? 1 : damping;
        if (radangle.x != 0)
        {
            // A negative speed keeps shrinking by damping until its size reaches the resting
            // speed, then snaps to the positive resting speed. Example: resting 1, speed -5,
            // damping 0.98 gives -4.9 the next frame.
            if (rotateSpeed.x <= 0)
            {
                rotateSpeed.x = -rotateSpeed.x <= originRotateSpeed.x ? originRotateSpeed.x : rotateSpeed.x * damping;
            }
            else
            {
                // A positive speed above rest decays by damping each frame, e.g. 181 becomes
                // 177.38; at or below rest it is held at rest.
                rotateSpeed.x = rotateSpeed.x <= originRotateSpeed.x ? originRotateSpeed.x : rotateSpeed.x * damping;
            }
            //the orientation of x should be clockwise
            radangle.x = radangle.x * -rotateSpeed.x;
        }
        if (radangle.y != 0)
        {
            if (rotateSpeed.y <= 0)
            {
                rotateSpeed.y = -rotateSpeed.y <= originRotateSpeed.y ? originRotateSpeed.y : rotateSpeed.y * damping;
            }
            else
            {
                rotateSpeed.y = rotateSpeed.y <= originRotateSpeed.y ? originRotateSpeed.y : rotateSpeed.y * damping;
            }
            radangle.y = radangle.y * rotateSpeed.y;
        }

        // Space.World keeps the spin axes fixed in the world whatever the object's current
        // orientation; the z angle is passed on unscaled by any speed.
        m_trans.Rotate(radangle, Space.World);
    }

    public void setColliderType(ColliderType value)
    {
        // Calling again with the same type once a collider exists changes nothing, so the lazy
        // call in _AutoRotate does not rebuild colliders.
        if (colliderType == value && coli != null)
        {
            return;
        }
        colliderType = value;
        switch (colliderType)
        {

            // Each case removes every other listed collider kind, then reuses an existing collider
            // of the chosen kind or adds one, leaving coli pointing at it.
            case ColliderType.Box:
                removeColliders<SphereCollider>();
                removeColliders<CapsuleCollider>();
                removeColliders<MeshCollider>();
                removeColliders<WheelCollider>();
                removeColliders<TerrainCollider>();
                coli = gameObject.GetComponent<BoxCollider>();
                if (coli == null)
                {
                    coli = gameObject.AddComponent<BoxCollider>();
                }
                break;
            case ColliderType.Sphere:
                removeColliders<BoxCollider>();
                removeColliders<CapsuleCollider>();
                removeColliders<MeshCollider>();
                removeColliders<WheelCollider>();
                removeColliders<TerrainCollider>();
                coli = gameObject.GetComponent<SphereCollider>();

                if (coli == null)
                {
                    coli = gameObject.AddComponent<SphereCollider>();
                }
                break;
            case ColliderType.Capsule:
                removeColliders<BoxCollider>();
                removeColliders<SphereCollider>();
                removeColliders<MeshCollider>();
                removeColliders<WheelCollider>();
                removeColliders<TerrainCollider>();
                coli = gameObject.GetComponent<CapsuleCollider>();

                if (coli == null)
                {
                    coli = gameObject.AddComponent<CapsuleCollider>();
                }
                break;
            case ColliderType.Mesh:
                removeColliders<BoxCollider>();
                removeColliders<SphereCollider>();
                removeColliders<CapsuleCollider>();
                removeColliders<WheelCollider>();
                removeColliders<TerrainCollider>();
                coli = gameObject.GetComponent<MeshCollider>();

                if (coli == null)
                {
                    coli = gameObject.AddComponent<MeshCollider>();
                }
                break;
            case ColliderType.Wheel:

                removeColliders<BoxCollider>();
                removeColliders<SphereCollider>();
                removeColliders<CapsuleCollider>();
                removeColliders<MeshCollider>();
                removeColliders<TerrainCollider>();
                coli = gameObject.GetComponent<WheelCollider>();

                if (coli == null)
                {
                    coli = gameObject.AddComponent<WheelCollider>();
                }
                break;
            case ColliderType.Terrain:

                removeColliders<BoxCollider>();
                removeColliders<SphereCollider>();
                removeColliders<CapsuleCollider>();
                removeColliders<MeshCollider>();
                removeColliders<WheelCollider>();
                coli = gameObject.GetComponent<TerrainCollider>();

                if (coli == null)
                {
                    coli = gameObject.AddComponent<TerrainCollider>();
                }
                break;
        }
    }

    private void removeColliders<T>() where T : Component
    {
        foreach (var t in gameObject.GetComponents<T>())
        {
            if (t != null)
            {
                // Destroy in Unity takes effect at the end of the frame, so removed colliders
                // still exist until then.
                Destroy(t);
            }
        }
    }

}
