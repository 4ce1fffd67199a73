// Stand-in for UnityEngine's physics, rendering, animation and audio, and the Android bridge. There
// is no physics, renderer, animation player, sound or Android device here: these types keep the
// state the code sets and reads, a raycast hits nothing but the object the start taps, an Animation
// knows its clips are missing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force, Impulse, VelocityChange, Acceleration }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public Vector3 centerOfMass { get; set; }
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public bool freezeRotation { get; set; }
        /// <summary>
        /// Empty here, so velocity never changes; Unity applies the force in its physics step.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode) { }
        public void AddExplosionForce(float force, Vector3 position, float radius, float upwardsModifier, ForceMode mode) { }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        /// <summary>
        /// Always zero-sized at the object's position, unlike Unity's box around the collider's
        /// shape.
        /// </summary>
        public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }

    public class SphereCollider : Collider { }
    public class CapsuleCollider : Collider { }
    public class MeshCollider : Collider { }
    public class WheelCollider : Collider { }
    public class TerrainCollider : Collider { }

    public class Collision
    {
        public Transform transform { get; set; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; set; }
        public Rigidbody rigidbody { get; set; }
        public Vector3 point { get; set; }
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
        /// <summary>
        /// Any nonempty list gives 1 here; Unity ORs together the bit of each named layer.
        /// </summary>
        public static int GetMask(params string[] layerNames) { return layerNames.Length == 0 ? 0 : 1; }
    }

    public class Physics
    {
        /// <summary>The object the start taps: a ray from the pointer hits its collider while it is enabled. No other ray hits anything.</summary>
        public static GameObject tapped;

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            if (!ray.fromPointer || tapped == null || !tapped.collider.enabled) return false;
            hitInfo.collider = tapped.collider;
            return true;
        }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { return Raycast(ray, out hitInfo); }
        /// <summary>
        /// Always false here, unlike Unity, which casts against the colliders in the mask.
        /// </summary>
        public static bool Raycast(Ray ray, float distance, int layerMask) { return false; }
        public static Collider[] OverlapSphere(Vector3 position, float radius) { return new Collider[0]; }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public float farClipPlane { get; set; } = 1000f;
        public float orthographicSize { get; set; } = 1f;

        /// <summary>The first active camera of the scene.</summary>
        public static Camera main
        {
            // Unity takes the first enabled camera tagged MainCamera; here any Camera on an active
            // object counts.
            get
            {
                foreach (GameObject go in Engine.SceneObjects())
                {
                    Camera[] cameras = go.GetComponents<Camera>();
                    if (go.activeInHierarchy && cameras.Length > 0) return cameras[0];
                }
                return null;
            }
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            // The ray always runs along the camera's forward axis, not through the given pixel as
            // in Unity.
            return new Ray(transform.position, transform.forward) { fromPointer = position.Equals(Input.mousePosition) };
        }
        public Vector3 ScreenToWorldPoint(Vector3 position) { return transform.position; }
        public Vector3 WorldToScreenPoint(Vector3 position) { return new Vector3(Screen.width / 2f, Screen.height / 2f, 0); }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public bool HasProperty(string propertyName) { return propertyName == "_Color"; }
        public Color GetColor(string propertyName)
        {
            Color c;
            return colors.TryGetValue(propertyName, out c) ? c : Color.white;
        }
        public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
        public void SetTextureOffset(string propertyName, Vector2 offset) { }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public bool castShadows { get; set; }
        public bool receiveShadows { get; set; }
        public Material material { get; set; } = new Material();
        /// <summary>
        /// One material serves both names here; in Unity, reading material makes a per-renderer
        /// copy.
        /// </summary>
        public Material sharedMaterial { get { return material; } set { material = value; } }
    }

    public class Skybox : Behaviour
    {
        public Material material { get; set; }
    }

    public class RenderSettings : Object
    {
        public static bool fog { get; set; }
    }

    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

    public class TrackedReference { }

    public class AnimationState : TrackedReference
    {
        public float speed { get; set; }
    }

    /// <summary>No clips are here: playing one does nothing; a state asked for by name keeps what the code sets.</summary>
    public class Animation : Behaviour
    {
        private readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public bool Play() { return false; }
        public bool Play(string animation) { return false; }
        public bool Play(string animation, PlayMode mode) { return false; }
        public void CrossFade(string animation) { }
        public void Stop() { }
        public bool isPlaying { get { return false; } }
        public AnimationState this[string name]
        {
            get
            {
                AnimationState state;
                if (!states.TryGetValue(name, out state)) states[name] = state = new AnimationState();
                return state;
            }
        }
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public void SetInteger(string name, int value) { ints[name] = value; }
    }

    public class AudioClip : Object { }

    public enum AudioRolloffMode { Logarithmic, Linear, Custom }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public AudioRolloffMode rolloffMode { get; set; }
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop or Pause; in Unity it turns false when a non-looping
        /// clip ends.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
    }

    public class AudioListener : Behaviour { }

    /// <summary>There is no Android here: a static call throws, as it does off Android.</summary>
    public class AndroidJavaObject : IDisposable
    {
        private readonly string className;
        public AndroidJavaObject(string className) { this.className = className; }
        public void CallStatic(string methodName, params object[] args)
        {
            throw new InvalidOperationException("No Android runtime for " + className + "." + methodName);
        }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
