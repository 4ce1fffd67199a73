/*
 * Contract that exposes a Unity Transform, so interfaces can require a transform-backed object.
 */
using UnityEngine;

public interface ITransform
{
    Transform transform { get; }
}
