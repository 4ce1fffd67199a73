/*
 * Moves the object back and forth between MinPosition and MaxPosition in local space, using
 * SmoothDamp at the physics rate. Each switch tests only the squared distance from the local
 * origin against the target's squared length, within 0.001. Example: MaxPosition (0, 2, 0) stores
 * 4, so expansion ends once the squared length reaches 3.999.
 */
using UnityEngine;

/// <summary>
/// 弹簧自动伸缩效果
/// </summary>
public class AutoSpring : MonoBehaviour
{
    private bool isExpend = true;   //控制状态
    /// <summary>
    /// Shared by both directions, so the speed reached at a switch carries into the next leg.
    /// </summary>
    private Vector3 velocity = Vector3.zero;

    public float smoothTime = 0.2f;
    public bool isLocal = true;

    private Transform trans;

    private float MaxLength;    //扩张保存最大长度
    private float MinLength;    //收缩保存最大长度

    public Vector3 MaxPosition; //扩张下到达的位置
    public Vector3 MinPosition; //收缩下到达的位置


    void Start()
    {
        trans = transform;

        //计算对应平方长度
        MaxLength = Vector3.SqrMagnitude(MaxPosition);
        MinLength = Vector3.SqrMagnitude(MinPosition);
    }

    void FixedUpdate()
    {
        if (isExpend)
        {
            //扩张
            trans.localPosition = Vector3.SmoothDamp(trans.localPosition, MaxPosition, ref velocity, smoothTime);
            //处于Max范围
            if (Vector3.SqrMagnitude(trans.localPosition) - MaxLength >= -0.001f)
                isExpend = false;
        }
        else
        {
            //收缩
            trans.localPosition = Vector3.SmoothDamp(trans.localPosition, MinPosition, ref velocity, smoothTime);
            //处于Min范围
            if (Vector3.SqrMagnitude(trans.localPosition) - MinLength <= 0.001f)
                isExpend = true;
        }
    }
}
