/*
 * Spins the attached transform in each Update (which ExecuteInEditMode also allows in the editor)
 * at rotateAngle, scaled per axis by rotateSpeed. A left-mouse flick can add momentum. A press
 * counts only when the camera ray through the cursor hits the bounds of the collider chosen by
 * setColliderType. On release, the drag speed is folded into rotateSpeed, which _AutoRotate then
 * decays by damping, frame by frame, back to the resting speed captured in Awake. setColliderType
 * keeps one collider of the chosen kind by destroying the other five kinds through
 * removeColliders.
 */
using UnityEngine;

/// <summary>
/// 自动旋转对象，用于后续 UI及模型编辑器（展示)下对模型旋转控制
/// </summary>
[ExecuteInEditMode]
[AddComponentMenu("NorvaDex/Assist/AutoRotate")]
public class AutoRotate : MonoBehaviour
{
    /// <summary>
    /// Applied once per frame, not per second, while a boosted speed decays. Values above 1 are cut
    /// to 1 in _AutoRotate, so a boosted speed can only shrink.
    /// </summary>
    [HideInInspector]
    public float damping = 0.98f; 	    // 鼠标释放时的阻尼参数.

    [HideInInspector]
    public float mouseMomentum = 3f;    // 鼠标动量，影响滑动效果

    [HideInInspector]
    public Collider coli;		        // 用于限制鼠标活动范围的碰撞体

    /// <summary>
    /// 碰撞体类型
    /// </summary>
    [HideInInspector]
    public CommonEnum.ColliderType colliderType = CommonEnum.ColliderType.Box;

    [HideInInspector]
    public bool mouseEnabled = false;   // 是否允许鼠标交互

    public bool reverse = false;        // 反转旋转方向

    /// <summary>
    /// Per-axis rotation rate in degrees per second before rotateSpeed is applied. An axis left at
    /// 0 is not rotated, and its rotateSpeed is not decayed either.
    /// </summary>
    public Vector3 rotateAngle = Vector3.forward;  //是否自动，根据参数指定方向旋转

    /// <summary>
    /// Live multipliers: a mouse flick raises them and damping pulls them back toward
    /// originRotateSpeed.
    /// </summary>
    public Vector3 rotateSpeed = Vector3.one;       // 旋转速度    

    public Camera _camera;

    private Transform m_trans;

    private bool mouseDown = false;		/// 鼠标此时是否处在按下状态
    private Vector3 mousePosition;
    private Vector3 mouseDownPosition;
    private float mouseDownTime;
    /// <summary>
    /// Resting speed that the decay returns to, copied from rotateSpeed in Awake.
    /// </summary>
    private Vector3 originRotateSpeed;

    void Awake()
    {
        this.enabled = true;
        m_trans = transform;
        // Vector3 is a struct, so this copy stays fixed while rotateSpeed changes later.
        originRotateSpeed = rotateSpeed;

        // The mouse hit test needs a camera, so Camera.main is used when none is assigned.
        _camera = _camera == null ? Camera.main : _camera;

        // If any component is negative, all three resting speeds become 1, so the decay floor is
        // non-negative. Example: (1, -2, 1) becomes (1, 1, 1).
        if (originRotateSpeed.x < 0 || originRotateSpeed.y < 0 || originRotateSpeed.z < 0)
        {
            originRotateSpeed = Vector3.one;
        }
    }

    void Update()
    {
        _AutoRotate();
    }

    /// <summary>
    /// 旋转
    /// </summary>
    void _AutoRotate()
    {
        Vector3 tempVelocity;

        // 是否允许鼠标交互
        if (mouseEnabled)
        {
            // Read once per frame so the press branch and the release branch see the same cursor
            // position.
            mousePosition = Input.mousePosition;            

            // 如果用户还没对碰撞体进行设定，则使用BoxCollider
            if (coli == null)
            {
                // Passing the current colliderType while coli is still null skips the early return
                // in setColliderType, so a collider is found or added here before the hit test
                // below reads coli.
                setColliderType(colliderType);
            }

            if (mouseDown && Input.GetMouseButtonUp(0))
            {
                // User has just let go the mouse	    	
                this.mouseDown = false;
                // Pixels per second, pointing from the release point back to the press point,
                // times mouseMomentum. Example: a drag from x 100 to x 300 over 0.5 s with
                // momentum 3 gives (-200, 0, 0) × 3 / 0.5 = (-1200, 0, 0).
                tempVelocity = (mouseDownPosition - this.mousePosition) * this.mouseMomentum / (Time.realtimeSinceStartup - mouseDownTime);
                // Each speed gets half the sum of the other two velocity components, so a
                // horizontal drag changes y and z but not x. Continuing the example with resting
                // speeds of 1: x stays 1, while y and z become 1 - 600 = -599.
                rotateSpeed.x = originRotateSpeed.x + (tempVelocity.y + tempVelocity.z) * 0.5f;
                rotateSpeed.y = originRotateSpeed.y + (tempVelocity.x + tempVelocity.z) * 0.5f;
                rotateSpeed.z = originRotateSpeed.z + (tempVelocity.x + tempVelocity.y) * 0.5f;
            }
            else if (Input.GetMouseButtonDown(0))
            {
                // 对鼠标点击位置做判定，如果作用不在碰撞体范围进行忽略
                if (this.coli.bounds.IntersectRay(_camera.ScreenPointToRay(mousePosition)))
                {
                    mouseDown = true;
                    mouseDownPosition = this.mousePosition;
                    mouseDownTime = Time.realtimeSinceStartup;
                }
            }
        }     

        // tempVelocity is reused here as this frame's Euler step in degrees, before the speeds are
        // applied.
        tempVelocity = rotateAngle * Time.deltaTime;
        damping = damping > 1f ? 1f : damping;

        // 根据阻尼显示的更新旋转速度
        if (tempVelocity.x != 0)
        {
            // A speed whose magnitude is at or below the resting speed snaps to it; otherwise it
            // is multiplied by damping. Example: -599 with damping 0.98 shrinks by 2% each frame
            // until its magnitude is at most 1, then becomes +1, so a negative boost ends turning
            // in the default direction again.
            if (rotateSpeed.x <= 0)
            {
                rotateSpeed.x = (-rotateSpeed.x <= originRotateSpeed.x) ? originRotateSpeed.x : rotateSpeed.x * damping;
            }
            else
            {
                rotateSpeed.x = (rotateSpeed.x <= originRotateSpeed.x) ? originRotateSpeed.x : rotateSpeed.x * damping;
            }

            // reverse only flips the sign used for this frame's step; the stored speed keeps its
            // own sign.
            tempVelocity.x = tempVelocity.x * (reverse ? -rotateSpeed.x : rotateSpeed.x);
        }

        if (tempVelocity.y != 0)
        {
            if (rotateSpeed.y <= 0)
            {
                rotateSpeed.y = (-rotateSpeed.y <= originRotateSpeed.y) ? originRotateSpeed.y : rotateSpeed.y * damping;
            }
            else
            {
                rotateSpeed.y = (rotateSpeed.y <= originRotateSpeed.y) ? originRotateSpeed.y : rotateSpeed.y * damping;
            }

            tempVelocity.y = tempVelocity.y * (reverse ? -rotateSpeed.y : rotateSpeed.y);
        }

        if (tempVelocity.z != 0)
        {
            if (rotateSpeed.z <= 0)
            {
                rotateSpeed.z = (-rotateSpeed.z <= originRotateSpeed.z) ? originRotateSpeed.z : rotateSpeed.z * damping;
            }
            else
            {
                rotateSpeed.z = (rotateSpeed.z <= originRotateSpeed.z) ? originRotateSpeed.z : rotateSpeed.z * damping;
            }

            tempVelocity.z = tempVelocity.z * (reverse ? -rotateSpeed.z : rotateSpeed.z);
        }

        // 旋转对象
        m_trans.Rotate(tempVelocity);
    }

    /// <summary>
    /// 鼠标拖拽区域
    /// </summary>
    /// <param name="value">Value.</param>
    public void setColliderType(CommonEnum.ColliderType value)
    {
        // Returns early only when the type is unchanged and a collider is already held, so a null
        // coli is always resolved again.
        if (this.colliderType == value && this.coli != null)
        {
            return;
        }

        colliderType = value;

        // Each listed case removes the five other collider kinds, then reuses a collider of the
        // chosen kind if the object already has one, or adds a new one.
        switch (colliderType)
        {
            case CommonEnum.ColliderType.Box:
                removeColliders<SphereCollider>();
                removeColliders<CapsuleCollider>();
                removeColliders<MeshCollider>();
                removeColliders<WheelCollider>();
                removeColliders<TerrainCollider>();

                this.coli = gameObject.GetComponent<BoxCollider>();

                if (coli == null)
                {
                    //如果该对象没有添加过BoxCollider
                    coli = gameObject.AddComponent<BoxCollider>();
                }
                break;
            case CommonEnum.ColliderType.Sphere:
                removeColliders<BoxCollider>();
                removeColliders<CapsuleCollider>();
                removeColliders<MeshCollider>();
                removeColliders<WheelCollider>();
                removeColliders<TerrainCollider>();

                this.coli = gameObject.GetComponent<SphereCollider>();

                if (coli == null)
                {
                    //如果该对象没有添加过SphereCollider
                    coli = gameObject.AddComponent<SphereCollider>();
                }
                break;
            case CommonEnum.ColliderType.Capsule:
                removeColliders<BoxCollider>();
                removeColliders<SphereCollider>();
                removeColliders<MeshCollider>();
                removeColliders<WheelCollider>();
                removeColliders<TerrainCollider>();

                this.coli = gameObject.GetComponent<CapsuleCollider>();

                if (coli == null)
                {
                    //如果该对象没有添加过CapsuleCollider
                    coli = gameObject.AddComponent<CapsuleCollider>();
                }
                break;
            case CommonEnum.ColliderType.Mesh:
                 removeColliders<BoxCollider>();
                 removeColliders<SphereCollider>();
                 removeColliders<CapsuleCollider>();
                 removeColliders<WheelCollider>();
                 removeColliders<TerrainCollider>();

                 this.coli = gameObject.GetComponent<MeshCollider>();

                if (coli == null)
                {
                    //如果该对象没有添加过MeshCollider
                    coli = gameObject.AddComponent<MeshCollider>();
                }
                break;
            case CommonEnum.ColliderType.Wheel:
                removeColliders<BoxCollider>();
                removeColliders<SphereCollider>();
                removeColliders<CapsuleCollider>();
                removeColliders<MeshCollider>();
                removeColliders<TerrainCollider>();

                this.coli = gameObject.GetComponent<WheelCollider>();

                if (coli == null)
                {
                    coli = gameObject.AddComponent<WheelCollider>();
                }
                break;
            case CommonEnum.ColliderType.Terrain:
                removeColliders<BoxCollider>();
                removeColliders<SphereCollider>();
                removeColliders<CapsuleCollider>();
                removeColliders<MeshCollider>();
                removeColliders<WheelCollider >();

                this.coli = gameObject.GetComponent<TerrainCollider>();

                if (coli == null)
                {
                    coli = gameObject.AddComponent<TerrainCollider>();
                }
                break;
            // An unlisted value still overwrites colliderType but leaves coli as it was.
            default: break;
        }
    }

    //删除碰撞器类型，每次只能有一个
    void removeColliders<T>() where T : Component
    {
        // GetComponents returns every component of type T on this object, so duplicates of one
        // kind are all destroyed.
        T[] tc = gameObject.GetComponents<T>();

        foreach (T tg in tc)
        {
            if (tg != null)
            {
                DestroyObject(tg);
            }
        }
    }
}
