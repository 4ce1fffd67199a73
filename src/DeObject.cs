/*
 * Wraps a Unity Transform so that game objects can be shown, hidden, moved and rotated through one
 * base class that subclasses build on. The constructor stores the Transform and caches its
 * activeSelf. Both the active setter and SetActiveRecursively compare against that cached flag
 * before touching the GameObject. The position and rotation accessors each read the full vector,
 * replace one axis and write it back, in world space by default or in local space when asked. The
 * same file also holds CommonEnum, a set of shared enums for collider kinds, four directions and
 * three axes.
 */
using System;
using UnityEngine;

/// <summary>
/// 显示对象接口,统一的方法和属性
/// </summary>
public abstract class DeObject : IDisposable
{
    /// <summary>
    /// 对象显示
    /// </summary>
    public Transform transform = null;
    ///标识状态
    private bool _active = false;

    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="trans">对象显示</param>
    public DeObject(Transform trans)
    {
        // trans must be non-null, since the next line reads its GameObject.
        transform = trans;
        _active = transform.gameObject.activeSelf;
    }

    public bool active
    {
        set
        {
            // Skips SetActive when the cached flag already equals value. For example, with _active
            // true, setting true does nothing even if other code has hidden the object.
            if (_active != value)
            {
                transform.gameObject.SetActive(value);
                _active = value;
            }
        }
        get
        {
            return _active;
        }
    }

    /// <summary>
    /// 获得组件
    /// </summary>
    /// <typeparam name="T">组件类型</typeparam>
    /// <returns>返回组件</returns>
    public T GetComponent<T>() where T : Component
    {
        // Unity's bool conversion also treats a destroyed Transform as false, so this returns null
        // rather than throwing.
        if (transform)
            return transform.GetComponent<T>();
        return null;
    }

    /// <summary>
    /// 增加组件
    /// </summary>
    /// <typeparam name="T">组件类型</typeparam>
    /// <returns>返回新增组件</returns>
    public T AddComponent<T>() where T : Component
    {
        if (transform)
            return transform.gameObject.AddComponent<T>();
        return null;
    }

    /// <summary>
    /// 递归激活
    /// </summary>
    /// <param name="value">激活值</param>
    /// <param name="recursively">是否递归</param>
    public virtual void SetActiveRecursively(bool value, bool recursively = true)
    {
        // Same early exit as the active setter. The flag is updated before the Transform check, so
        // it changes even when there is no object left to activate.
        if (_active == value)
            return;
        _active = value;
        if (transform)
        {
            // true applies the state down the child hierarchy; false sets only this object's own
            // active state.
            if (recursively)
                transform.gameObject.SetActiveRecursively(value);
            else
                transform.gameObject.SetActive(value);
        }
    }

    /// <summary>
    /// 设置x坐标
    /// </summary>
    /// <param name="x">x值</param>
    /// <param name="local">是否使用局部</param>
    public virtual void SetX(float x, bool local = false)
    {
        // Position comes back as a struct copy, so one axis is changed by building a new vector
        // and assigning it back. For example, (1, 2, 3) with x = 5 becomes (5, 2, 3). Local space
        // is relative to the parent.
        if (local)
        {
            Vector3 v = transform.localPosition;
            Vector3 vv = new Vector3(x, v.y, v.z);
            transform.localPosition = vv;
        }
        else
        {
            Vector3 v = transform.position;
            Vector3 vv = new Vector3(x, v.y, v.z);
            transform.position = vv;
        }
    }

    /// <summary>
    /// 获得x坐标
    /// </summary>
    /// <param name="local">是否使用局部</param>
    /// <returns>返回x值</returns>
    public virtual float GetX(bool local = false)
    {
        if (local)
            return transform.localPosition.x;
        return transform.position.x;
    }

    /// <summary>
    /// 设置y坐标
    /// </summary>
    /// <param name="y">y值</param>
    /// <param name="local">是否使用局部</param>
    public virtual void SetY(float y, bool local = false)
    {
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
    /// <param name="local">是否使用局部</param>
    /// <returns>返回y值</returns>
    public virtual float GetY(bool local = false)
    {
        if (local)
            return transform.localPosition.y;
        return transform.position.y;
    }

    /// <summary>
    /// 设置z坐标
    /// </summary>
    /// <param name="z">z值</param>
    /// <param name="local">是否使用局部</param>
    public virtual void SetZ(float z, bool local = false)
    {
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
    /// <param name="local">是否返回局部坐标</param>
    /// <returns>坐标Z</returns>
    public virtual float GetZ(bool local = false)
    {
        if (local)
            return transform.localPosition.z;
        return transform.position.z;
    }

    /// <summary>
    /// 得到自身欧拉坐标X
    /// </summary>
    /// <param name="local">是否返回局部坐标</param>
    /// <returns>自身欧拉坐标X</returns>
    public virtual float GetRotateX(bool local = false)
    {
        // Unity derives Euler angles from the stored rotation and reports them in the range 0 to
        // 360, so a value set as -30 reads back as 330.
        if (local)
            return transform.localEulerAngles.x;
        return transform.eulerAngles.x;
    }

    /// <summary>
    /// 设置自身欧拉坐标X
    /// </summary>
    /// <param name="x">坐标X</param>
    /// <param name="local">是否设置局部坐标</param>
    public virtual void SetRotateX(float x, bool local = false)
    {
        // The other two angles are read back from Unity first, so they may come out as a different
        // but equivalent triple from the one last set.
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
    /// <param name="local">是否返回局部坐标</param>
    /// <returns>自身欧拉坐标Y</returns>
    public virtual float GetRotateY(bool local = false)
    {
        if (local)
            return transform.localEulerAngles.y;
        return transform.eulerAngles.y;
    }

    /// <summary>
    /// 设置自身欧拉坐标Y
    /// </summary>
    /// <param name="y">坐标Y</param>
    /// <param name="local">是否设置局部坐标</param>
    public virtual void SetRotateY(float y, bool local = false)
    {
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
    /// <param name="local">是否返回局部坐标</param>
    /// <returns>自身欧拉坐标Z</returns>
    public virtual float GetRotateZ(bool local = false)
    {
        if (local)
            return transform.localEulerAngles.z;
        return transform.eulerAngles.z;
    }

    /// <summary>
    /// 设置自身欧拉坐标Z
    /// </summary>
    /// <param name="z">坐标Z</param>
    /// <param name="local">是否设置局部坐标</param>
    public virtual void SetRotateZ(float z, bool local = false)
    {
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

    /// <summary>
    /// 回收资源
    /// </summary>
    public virtual void Dispose()
    {
        // Hides the object and its children but does not destroy the GameObject. Because transform
        // is cleared, the wrapper cannot move or rotate anything afterwards.
        transform.gameObject.SetActiveRecursively(false);
        transform = null;
    }
}
/// <summary>
/// Groups shared enums, each numbered by default from 0, so DIR runs UP 0, DOWN 1, LEFT 2, RIGHT 3
/// and Axis runs X 0, Y 1, Z 2.
/// </summary>
public sealed class CommonEnum
{
	/// <summary>
	/// 碰撞体类型
	/// </summary>
	public enum ColliderType
	{
		//盒子
		Box,
		//球
		Sphere,
		//胶囊体
		Capsule,
		//网格
		Mesh,
		//车轮(物理系统)
		Wheel,
		//地形
		Terrain
	}
	/// <summary>
	/// 方向类型
	/// </summary>
	public enum DIR
	{
		UP,
		DOWN,
		LEFT,
		RIGHT
	}
	/// <summary>
	/// 坐标轴
	/// </summary>
	public enum Axis
	{
		X,
		Y,
		Z
	}
}
