using System;
using static CommonEnum;
using UnityEngine;
/// <summary>
/// A reel of Items linked as IceMoveItems. It rolls downward, decelerates and stops with the chosen
/// item at y = 0.
/// </summary>
[ExecuteInEditMode]
[AddComponentMenu("NorvaDex/UI/NGUI/IceSlot")]
public class IceSlot : MonoBehaviour
{
    /// <summary>
    /// The item height.
    /// </summary>
    public float ItemHeight;



    /// <summary>
    /// The items.
    /// </summary>
    public Transform[] Items;

    /// <summary>
    /// The rates.
    /// </summary>
    public float[] Rates;

    /// <summary>
    /// The reposition.
    /// </summary>
    public bool Reposition;

    /// <summary>
    /// The item.
    /// </summary>
    private IceMoveItem Item;
    private Action onComplete;
    private bool HasStart;

    private float speed;
    private float speedAcc;

    /// <summary>
    /// The start speed.
    /// </summary>
    public float StartSpeed = 60f;

    ///<summary>
    /// Duration 匀速的时间
    /// </summary>
    public float Duration = 5f;


    /// <summary>
    /// The item offset.
    /// </summary>
    public Vector3 ItemOffset = new Vector3();

    /// <summary>
    /// The stop speed.
    /// </summary>
    public float StopSpeed = 6f;

    /// <summary>
    /// The stop index.
    /// </summary>
    private int stopIdx = -1;

    /// <summary>
    /// The start.
    /// </summary>
    private void Start()
    {
        // A length mismatch is only logged and setup continues.
        if (this.Items.Length != this.Rates.Length)
        {
            Debug.LogError("Items's Length must equals Rates's Length.");
        }

        int id = 0;
        this.Item = null;
        IceMoveItem item = null;
        foreach (var itemTrans in this.Items)
        {
            // Items are created unlinked and chained here through Next and Prev.
            item = new IceMoveItem(itemTrans, id++, this.ItemHeight, this.ItemHeight, this.ItemOffset, DIR.UP, null);
            if (this.Item != null)
            {
                this.Item.Next = item;
                item.Prev = this.Item;
            }
            this.Item = item;
        }

        // StartRoll spreads deceleration over Duration - 1, so a value of 1 or below would divide by
        // zero or make speedAcc negative; it becomes 2.
        this.Duration = this.Duration <= 1 ? 2 : this.Duration;

        this.Item = this.Item.First;
        this.Item.Reset();
        gameObject.SetActiveRecursively(true);
    }

    /// <summary>
    /// The update.
    /// </summary>
    private void Update()
    {
        if (this.Reposition)
        {
            // Setting Reposition rebuilds the chain by running Start again.
            this.Start();
            this.Reposition = false;
        }


        if (this.HasStart)
        {
            this.Item = this.Item.Last;
            this.Item.Move(-this.speed);
            while (this.Item.Prev != null)
            {
                this.Item = this.Item.Prev;
                this.Item.Move(-this.speed);
                // An item that falls more than one height below the origin is sent to the end of
                // the chain.
                if (this.Item.Trans.localPosition.y < -this.ItemHeight)
                {
                    this.Item.MoveToLast();
                }
            }

            if (this.speed > this.StopSpeed)
            {
               
                // With StartSpeed 60, deltaTime 0.02 and Duration 5, speedAcc is 0.3, so reaching
                // StopSpeed 6 takes (60 - 6) / 0.3 = 180 frames.
                this.speed -= this.speedAcc;
            }
            else
            {
                
                this.Item = this.Item.First;
                // At crawl speed the reel stops only when the chosen item is first and within ±20%
                // of StopSpeed of 0. With a StopSpeed of 6 that window is ±1.2.
                if (this.Item.Id == this.stopIdx)
                {
                    Vector3 pos = this.Item.Trans.localPosition;
                    float sp = this.StopSpeed * 0.2f;
                    if (pos.y <= sp && pos.y >= -sp)
                    {
                        pos.y = 0;
                        this.Item.Trans.localPosition = pos;
                        this.Item.Reset();
                        this.HasStart = false;

                        if (this.onComplete != null)
                        {
                            this.onComplete();
                        }
                    }
                    this.speed -= sp;
                }
                else
                {
                    // While another item leads, the speed is held at StopSpeed.
                    this.speed = this.StopSpeed;
                }
            }
        }
    }

    /// <summary>
    /// The start roll.
    /// </summary>
    /// <param name="Speed">
    /// The speed.
    /// </param>
    /// <param name="onComplete">
    /// The on complete.
    /// </param>
    /// <returns>
    /// The <see cref="int"/>.
    /// </returns>
    public int StartRoll(float Speed = -1, Action onComplete = null, int idx=-1)
    {
        // A negative Speed means StartSpeed is used.
        this.speed = Speed < 0 ? this.StartSpeed : Speed;
        this.onComplete = onComplete;

        this.speedAcc = this.speed * Time.deltaTime / (this.Duration - 1);


        if (idx < 0)
        {
            // This is a weighted pick over the cumulative Rates. With {0.5, 0.3, 0.2} and a roll
            // of 0.7, the pick is index 1, since 0.5 < 0.7 ≤ 0.8.
            float rate = UnityEngine.Random.Range(0f, 1f);
            float r = 0;
            int i = 0;
            foreach (float itemRate in this.Rates)
            {
                r += itemRate;
                if (rate <= r)
                {
                    idx = i;
                    break;
                }

                i++;
            }
        }

        // If the Rates sum below the roll, the pick falls back to a uniform choice.
        idx = idx < 0 ? UnityEngine.Random.Range(0, this.Items.Length) : idx;

        this.stopIdx = idx;


        this.HasStart = true;


        // The result is returned at start, before the reel stops.
        return this.stopIdx;
    }
}
