/*
 * Layout contract for a transform-backed item layer: item size, repositioning, active items and a
 * move item.
 */
using UnityEngine;
using System.Collections.Generic;

public interface IItemLayer : ITransform
{
    Vector2 ItemSize { get; set; }

    void Reposition();

    List<Transform> ActiveItems { get; }

    IceMoveItem MoveItem { get; }
}
