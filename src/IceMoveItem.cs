using UnityEngine;

/// <summary>
/// One item of a doubly linked chain of transforms laid out one after another along a direction,
/// each a width (left, right) or a height (up, down) from the last, starting at the offset.
/// </summary>
public class IceMoveItem
{
    private readonly Transform trans;
    private readonly int id;
    private readonly Vector3 offset;
    private readonly Vector3 step;

    public IceMoveItem(Transform trans, int id, float width, float height, Vector3 offset, CommonEnum.DIR dir, IceMoveItem prev)
    {
        this.trans = trans;
        this.id = id;
        this.offset = offset;
        switch (dir)
        {
            case CommonEnum.DIR.UP:
                step = new Vector3(0, height, 0);
                break;
            case CommonEnum.DIR.DOWN:
                step = new Vector3(0, -height, 0);
                break;
            case CommonEnum.DIR.LEFT:
                step = new Vector3(-width, 0, 0);
                break;
            default:
                step = new Vector3(width, 0, 0);
                break;
        }
        if (prev != null)
        {
            prev.Next = this;
            Prev = prev;
        }
    }

    public Transform Trans
    {
        get { return trans; }
    }

    public int Id
    {
        get { return id; }
    }

    public IceMoveItem Next { get; set; }

    public IceMoveItem Prev { get; set; }

    public IceMoveItem First
    {
        get
        {
            IceMoveItem item = this;
            while (item.Prev != null) item = item.Prev;
            return item;
        }
    }

    public IceMoveItem Last
    {
        get
        {
            IceMoveItem item = this;
            while (item.Next != null) item = item.Next;
            return item;
        }
    }

    /// <summary>
    /// Lays the whole chain out again from its first item.
    /// </summary>
    public void Reset()
    {
        Vector3 pos = offset;
        for (IceMoveItem item = First; item != null; item = item.Next)
        {
            item.trans.localPosition = pos;
            pos += item.step;
        }
    }

    /// <summary>
    /// Moves this item along its direction; a negative delta moves it back.
    /// </summary>
    public void Move(float delta)
    {
        trans.localPosition += step.normalized * delta;
    }

    /// <summary>
    /// Takes this item out of the chain and puts it after the last one.
    /// </summary>
    public void MoveToLast()
    {
        IceMoveItem last = Last;
        if (last == this) return;
        Unlink();
        last.Next = this;
        Prev = last;
        trans.localPosition = last.trans.localPosition + step;
    }

    /// <summary>
    /// Takes this item out of the chain and puts it before the first one.
    /// </summary>
    public void MoveToFirst()
    {
        IceMoveItem first = First;
        if (first == this) return;
        Unlink();
        first.Prev = this;
        Next = first;
        trans.localPosition = first.trans.localPosition - step;
    }

    private void Unlink()
    {
        if (Prev != null) Prev.Next = Next;
        if (Next != null) Next.Prev = Prev;
        Prev = null;
        Next = null;
    }

    /// <summary>
    /// Destroys every item of the chain.
    /// </summary>
    public void DistroyAll()
    {
        IceMoveItem item = First;
        while (item != null)
        {
            IceMoveItem next = item.Next;
            Object.Destroy(item.trans.gameObject);
            item.Prev = null;
            item.Next = null;
            item = next;
        }
    }
}
