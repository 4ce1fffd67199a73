/*
 * Receives end-of-clip callbacks from the rider's animation and reports each one to the PlayerCar
 * singleton as the matching ManAnimState. Only the two turn handlers also reset this object's
 * local transform.
 */
using UnityEngine;

public class ManAnimEvent : MonoBehaviour
{
    /// <summary>
    /// Cached in Awake so the turn handlers can reset the pose without looking up transform again.
    /// </summary>
    private Transform trans = null;

    void Awake()
    {
        trans = transform;
        this.enabled = false;
    }

    public void turnLeftOver()
    {
        PlayerCar.instance.manAnimTrigger(PlayerCar.ManAnimState.TurnLeft);
        // Zeroing local position and rotation keeps any offset the turn clip left from carrying
        // into the next clip.
        trans.localPosition = Global.VECTOR_ZERO;
        trans.localEulerAngles = Global.VECTOR_ZERO;
    }

    public void turnRightOver()
    {
        PlayerCar.instance.manAnimTrigger(PlayerCar.ManAnimState.TurnRight);
        trans.localPosition = Global.VECTOR_ZERO;
        trans.localEulerAngles = Global.VECTOR_ZERO;
    }

    public void stuntMiddleOver()
    {
        PlayerCar.instance.manAnimTrigger(PlayerCar.ManAnimState.StuntMiddle);
    }

    public void stuntLeftOver()
    {
        PlayerCar.instance.manAnimTrigger(PlayerCar.ManAnimState.StuntLeft);
    }

    public void stuntRightOver()
    {
        PlayerCar.instance.manAnimTrigger(PlayerCar.ManAnimState.StuntRight);
    }

    public void huanhuOver()
    {
        PlayerCar.instance.manAnimTrigger(PlayerCar.ManAnimState.Huanhu);
    }

    public void brakeOver()
    {
        PlayerCar.instance.manAnimTrigger(PlayerCar.ManAnimState.Stop);
    }

    public void huitouOver()
    {
        PlayerCar.instance.manAnimTrigger(PlayerCar.ManAnimState.Huitou);
    }

    public void chijingOver()
    {
        PlayerCar.instance.manAnimTrigger(PlayerCar.ManAnimState.Chijing);
    }
}
