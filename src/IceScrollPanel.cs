/*
 * Scrolls a content transform inside a collider-bounded panel, either by mouse drag with a flick
 * and snap-back or by sliding the content's items round in a loop. Start finds the IItemLayer
 * component on ScrollContent, records its rest position and works out how many items fit in
 * activeArea. A press inside the collider then sets the far scroll limit from the current active
 * item count. While the button is held the content follows the pointer along one axis. On release
 * a Go tween carries it on through the S_X or S_Y property, and any overshoot past either limit is
 * tweened back.
 */
using UnityEngine;


[AddComponentMenu("NorvaDex/UI/NGUI/IceScrollPanel")]
[RequireComponent(typeof(BoxCollider))]
[RequireComponent(typeof(UIPanel))]
public class IceScrollPanel : IceBehaviour
{
    /// <summary>
    /// Cap in seconds on the flick tween. The snap-back uses ROLL_BACK_TIME instead, scaled by
    /// mouseMomentum on the horizontal axis only.
    /// </summary>
    private const float MAX_SCROLL_TIME = 0.6f;
    private const float ROLL_BACK_TIME = 0.3f;
    private bool mouseDown;
    private BoxCollider bc;
    private Vector3 mousePosition;
    private Vector3 mouseDownPosition;
    private float mouseDownTime;
    /// <summary>
    /// Content position minus pointer position at the press. Adding it to the current pointer keeps
    /// the grabbed point under the cursor, and auto scroll uses it to shift its wrap window.
    /// </summary>
    private Vector3 contentOffset;
    /// <summary>
    /// Number of items that fit in activeArea along the scroll axis, for example 300 / 100 gives 3.
    /// It stays 1 if Start finds no layer.
    /// </summary>
    private float showCount = 1f;

    private Vector2 scrollContentStart;
    private Vector2 scrollContentEnd;

    private IItemLayer layer;

    /// <summary>
    /// +1 when itemPosDecrease is set, so the end limit lies above the start; -1 puts it below.
    /// </summary>
    private int endDir = 1;

    [HideInInspector]
    public Transform ScrollContent;

    /// <summary>
    /// Only HORIZONTAL uses the x axis; VERTICAL and BOTH both take every y-axis branch.
    /// </summary>
    public SCROLL_STYLE ScrollType = SCROLL_STYLE.VERTICAL;

    [HideInInspector]
    public bool mouseEnabled;

    [HideInInspector]
    public bool autoScroll;

    [HideInInspector]
    public float mouseMomentum = 3f;

    [HideInInspector]
    public float scrollSpeed = 3f;

    public float speedRate = 0.01f;

    public Camera viewCamera;
    public enum DebugInfo
    {
        None,
        Gizmos
    }
    public DebugInfo debugInfo
    {
        get
        {
            return mDebugInfo;
        }
        set
        {
            if (mDebugInfo != value)
            {
                mDebugInfo = value;
            }
        }
    }
    [SerializeField]
    [HideInInspector]
    private DebugInfo mDebugInfo = DebugInfo.Gizmos;

    public enum SCROLL_STYLE
    {
        HORIZONTAL, VERTICAL, BOTH
    }

    /// <summary>
    /// Visible size of the panel in content units. Start divides it by the item size, and auto
    /// scroll uses it for the wrap bounds; left at zero, showCount becomes 0.
    /// </summary>
    public Vector2 activeArea = Vector2.zero;

    public bool itemPosDecrease = true;

    void Start()
    {
        if (viewCamera == null)
        {
            viewCamera = Camera.main;
        }
        bc = GetComponent<BoxCollider>();
        if (ScrollContent == null)
        {
            Debug.LogError("You mast first set the scroll content object!");
        }
        else
        {
            MonoBehaviour[] scripts = ScrollContent.GetComponents<MonoBehaviour>();
            bool notFound = true;
            foreach (var script in scripts)
            {
                if (script is IItemLayer)
                {
                    layer = script as IItemLayer;
                    // The content's position at Start becomes the start limit that releases snap
                    // back to.
                    scrollContentStart = new Vector2(ScrollContent.transform.localPosition.x, ScrollContent.transform.localPosition.y);
                    notFound = false;
                    break;
                }
            }
            if (notFound)
            {
                Debug.LogError("The scroll content object must add the component that implements the interface IItemLayer !");
            }
            else
            {
                if (ScrollType == SCROLL_STYLE.HORIZONTAL)
                {
                    showCount = activeArea.x / layer.ItemSize.x;
                }
                else
                {
                    showCount = activeArea.y / layer.ItemSize.y;
                }
            }
        }

        if (itemPosDecrease)
        {
            endDir = 1;
        }
        else
        {
            endDir = -1;
        }
    }

    void Update()
    {
        if (mouseEnabled)
        {
            mousePosition = Input.mousePosition;
            mousePosition.z = 100;
            if (mouseDown)
            {
                if (ScrollType == SCROLL_STYLE.HORIZONTAL)
                {
                    // Dragging moves the content only along the scroll axis and with no limit;
                    // overshoot is corrected only after release.
                    S_X = mousePosition.x + contentOffset.x;
                }
                else
                {
                    S_Y = mousePosition.y + contentOffset.y;
                }
                if (Input.GetMouseButtonUp(0))
                {
                    mouseDown = false;
                    float velocity = 0f, duration = 0f, endValue = 0f;
                    if (ScrollType == SCROLL_STYLE.HORIZONTAL)
                    {
                        // Velocity is pointer travel over the whole press in pixels per second,
                        // not the speed at the moment of release.
                        velocity = (mousePosition.x - mouseDownPosition.x) / (Time.realtimeSinceStartup - mouseDownTime);
                        if (!Mathf.Approximately(velocity, 0))
                        {
                            // Duration grows with the square of speed. At 50 px/s and speedRate
                            // 0.01 it is 0.5² = 0.25 s, so endValue is 3 × 50 × 0.25 = 37.5 past
                            // the current x. At 200 px/s it would be 4 s, capped to 0.6, giving
                            // 360.
                            duration = (velocity < 0 ? -velocity : velocity) * speedRate;
                            duration *= duration;
                            duration = duration > MAX_SCROLL_TIME ? MAX_SCROLL_TIME : duration;
                            endValue = mouseMomentum * velocity * duration + ScrollContent.localPosition.x;
                            // The tween sets S_X by its name, so renaming that property breaks the
                            // flick. A release with velocity near zero starts no tween and so no
                            // snap-back either.
                            Go.to(this, duration, new GoTweenConfig()
                                .floatProp("S_X", endValue)
                                .onComplete((AbstractGoTween goTween) =>
                                {
                                    Vector3 endPos = ScrollContent.localPosition;
                                    // With endDir +1 the allowed range runs from start up to end;
                                    // with -1 it runs from start down to end. Only the position
                                    // where the flick ends is checked.
                                    if (endDir > 0)
                                    {
                                        if (endPos.x < scrollContentStart.x)
                                        {
                                            // Horizontal snap-back lasts mouseMomentum × 0.3 s,
                                            // which is 0.9 s with the default of 3. The vertical
                                            // one below lasts 0.3 s.
                                            Go.to(this, mouseMomentum * ROLL_BACK_TIME, new GoTweenConfig().floatProp("S_X", scrollContentStart.x));
                                        }
                                        else if (endPos.x > scrollContentEnd.x)
                                        {
                                            Go.to(this, mouseMomentum * ROLL_BACK_TIME, new GoTweenConfig().floatProp("S_X", scrollContentEnd.x));
                                        }
                                    }
                                    else
                                    {
                                        if (endPos.x > scrollContentStart.x)
                                        {
                                            Go.to(this, mouseMomentum * ROLL_BACK_TIME, new GoTweenConfig().floatProp("S_X", scrollContentStart.x));
                                        }
                                        else if (endPos.x < scrollContentEnd.x)
                                        {
                                            Go.to(this, mouseMomentum * ROLL_BACK_TIME, new GoTweenConfig().floatProp("S_X", scrollContentEnd.x));
                                        }
                                    }
                                }));
                        }
                    }
                    else
                    {
                        velocity = (mousePosition.y - mouseDownPosition.y) / (Time.realtimeSinceStartup - mouseDownTime);
                        if (!Mathf.Approximately(velocity, 0))
                        {
                            duration = (velocity < 0 ? -velocity : velocity) * speedRate;
                            duration *= duration;
                            duration = duration > MAX_SCROLL_TIME ? MAX_SCROLL_TIME : duration;
                            endValue = mouseMomentum * velocity * duration + ScrollContent.localPosition.y;
                            Go.to(this, duration, new GoTweenConfig()
                                .floatProp("S_Y", endValue)
                                .onComplete((AbstractGoTween goTween) =>
                                {
                                    Vector3 endPos = ScrollContent.localPosition;
                                    if (endDir > 0)
                                    {
                                        if (endPos.y < scrollContentStart.y)
                                        {
                                            Go.to(this, ROLL_BACK_TIME, new GoTweenConfig().floatProp("S_Y", scrollContentStart.y));
                                        }
                                        else if (endPos.y > scrollContentEnd.y)
                                        {
                                            Go.to(this, ROLL_BACK_TIME, new GoTweenConfig().floatProp("S_Y", scrollContentEnd.y));
                                        }
                                    }
                                    else
                                    {
                                        if (endPos.y > scrollContentStart.y)
                                        {
                                            Go.to(this, ROLL_BACK_TIME, new GoTweenConfig().floatProp("S_Y", scrollContentStart.y));
                                        }
                                        else if (endPos.y < scrollContentEnd.y)
                                        {
                                            Go.to(this, ROLL_BACK_TIME, new GoTweenConfig().floatProp("S_Y", scrollContentEnd.y));
                                        }
                                    }

                                }));
                        }
                    }
                }
            }
            else if (Input.GetMouseButtonDown(0))
            {
                // Only a press whose ray from viewCamera hits the collider's world bounds starts a
                // drag.
                if (bc.bounds.IntersectRay(viewCamera.ScreenPointToRay(mousePosition)))
                {
                    // A fling or snap-back still running stops where it is, so the drag takes over.
                    Go.killAllTweensWithTarget(this);
                    mouseDown = true;
                    mouseDownPosition = mousePosition;
                    contentOffset = ScrollContent.localPosition - mouseDownPosition;
                    mouseDownTime = Time.realtimeSinceStartup;
                    // Limits are worked out at each press, so items shown or hidden since the last
                    // one are counted. For example, 10 active items with showCount 3, item height
                    // 100 and endDir 1 put the end 700 above the start. With 3 or fewer items the
                    // end equals the start, so any drag snaps back.
                    float maxShowNum = layer.ActiveItems.Count - showCount;
                    if (maxShowNum > 0)
                    {
                        scrollContentEnd = scrollContentStart + layer.ItemSize * maxShowNum * endDir;
                    }
                    else
                    {
                        scrollContentEnd = scrollContentStart;
                    }
                }
            }
        }
        // Auto scroll moves the items themselves rather than the content, and runs whatever the
        // mouse state.
        if (autoScroll)
        {
            if (layer != null && layer.MoveItem != null)
            {
                IceMoveItem nextItem = layer.MoveItem.First;
                Vector3 itemPos = Vector3.zero;
                float low = 0;
                float high = 0;
                if (ScrollType == SCROLL_STYLE.HORIZONTAL)
                {
                    // Items wrap once they pass half the area plus half an item from the centre,
                    // shifted by the last press's contentOffset. An area of 300 and an item of 100
                    // give ±200.
                    float halfOffsetX = (activeArea.x + layer.ItemSize.x) * 0.5f;
                    low = -halfOffsetX + contentOffset.x;
                    high = halfOffsetX + contentOffset.x;
                    while (nextItem != null)
                    {
                        itemPos = nextItem.Trans.localPosition;
                        // An item leaving on the trailing side goes to MoveToLast or MoveToFirst
                        // and does not move this frame. The wrap side follows the sign of
                        // scrollSpeed, and a speed of 0 moves nothing.
                        if (scrollSpeed < 0 && itemPos.x < low)
                        {
                            nextItem.MoveToLast();
                        }
                        else if (scrollSpeed > 0 && itemPos.x > high)
                        {
                            nextItem.MoveToFirst();
                        }
                        else
                        {
                            itemPos.x += scrollSpeed;
                            nextItem.Trans.localPosition = itemPos;
                        }
                        // Next is read after the wrap call, so the walk follows whatever order
                        // MoveToLast or MoveToFirst leaves.
                        nextItem = nextItem.Next;
                    }
                }
                else
                {
                    float halfOffsetY = (activeArea.y + layer.ItemSize.y) * 0.5f;
                    low = -halfOffsetY + contentOffset.y;
                    high = halfOffsetY + contentOffset.y;
                    while (nextItem != null)
                    {
                        itemPos = nextItem.Trans.localPosition;
                        if (scrollSpeed < 0 && itemPos.y < low)
                        {
                            nextItem.MoveToLast();
                        }
                        else if (scrollSpeed > 0 && itemPos.y > high)
                        {
                            nextItem.MoveToFirst();
                        }
                        else
                        {
                            itemPos.y += scrollSpeed;
                            nextItem.Trans.localPosition = itemPos;
                        }
                        nextItem = nextItem.Next;
                    }
                }

            }
        }
    }

 

    /// <summary>
    /// Public so the Go tweens can reach it by name. A NaN value is written as 0 so it never
    /// reaches the transform.
    /// </summary>
    public float S_X
    {
        get
        {
            return ScrollContent.localPosition.x;
        }
        set
        {
            Vector3 content = ScrollContent.localPosition;
            content.x = float.IsNaN(value) ? 0 : value;
            ScrollContent.localPosition = content;
        }
    }
    public float S_Y
    {
        get
        {
            return ScrollContent.localPosition.y;
        }
        set
        {
            Vector3 content = ScrollContent.localPosition;
            content.y = float.IsNaN(value) ? 0 : value;
            ScrollContent.localPosition = content;
        }
    }
}
