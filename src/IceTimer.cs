/*
 * Runs repeating timers and per-frame callbacks from one MonoBehaviour that is found or created on
 * first use and kept across scene loads. Callers use the static methods: Start builds a TimerObj
 * and adds it to a shared list, and the Add handler methods register callbacks. Update runs the
 * update handlers, while FixedUpdate runs the fixed handlers and then advances every timer with
 * the real time since startup. Removals are only queued and are applied after each loop, so
 * callbacks can remove themselves or others while a list is being walked. A TimerObj counts
 * rounds, calls onUpdate after each interval and calls onComplete once all rounds have run.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class IceTimer : MonoBehaviour
{
    /// <summary>
    /// These lists are static, so every caller shares them and they outlive any single component
    /// until they are cleared.
    /// </summary>
    static readonly List<TimerObj> _timers = new List<TimerObj>();
    static readonly List<Action> _handlers = new List<Action>();
    static readonly List<Action> _fixhandlers = new List<Action>();

    static readonly List<TimerObj> _removeTimers = new List<TimerObj>();
    static readonly List<Action> _removeHandlers = new List<Action>();
    static readonly List<Action> _removeFixhandlers = new List<Action>();
    static IceTimer _instance = null;

    //默认延迟函数
    public static TimerObj Start(float duration, int loops, Action onUpdate = null,
                                  Action onComplete = null, bool autoDispose = true)
    {
        // Re-enables a disabled component, because neither Update nor FixedUpdate would run
        // otherwise and the timer would never fire.
        if (!instance.enabled)
        {
            _instance.enabled = true;
        }

        TimerObj t = new TimerObj(duration, loops, onUpdate, onComplete,autoDispose);
        _timers.Add(t);
        _removeTimers.Remove(t);
        // The GameObject's name shows the current timer count in the hierarchy.
        _instance.name = "IceTimer (" + _timers.Count + " timers)";

        t.Start();
        return t;
    }
    //暂停
    public static void Pause(TimerObj timer)
    {
        if (timer != null)
        {
            timer.Pause();
        }
    }
    //恢复
    public static void Resume(TimerObj timer)
    {
        if (timer != null)
        {
            timer.Resume();
        }
    }
    //重置
    public static void Reset(TimerObj timer)
    {
        if (timer != null)
        {
            timer.Reset();
        }
    }
    //强制完成
    public static void ForceComplete(TimerObj timer)
    {
        // When the timer has no onComplete, nothing happens here and the timer keeps running.
        if (timer != null && timer.onComplete != null)
        {
            timer.onComplete();
            if (timer.autoDispose)
            {
                Destroy(timer);
            }
        }
    }
    //销毁
    public static void Destroy(TimerObj timer)
    {
        if (timer != null)
        {
            timer.Dispose();
        }
    }
    //在队列查找完成的延迟，并销毁
    public static void Remove(TimerObj timer) {
        // Only queues the timer. It stays in the list and still gets Update calls until the end of
        // the current FixedUpdate pass.
        if (_timers.Contains (timer)) {
            _removeTimers.Add (timer);
        }
        _instance.name = "IceTimer (" + (_timers.Count - _removeTimers.Count) + " timers)";
    }
    ///清除全部
    public static void DestroyAll()
    {
        _timers.Clear();
        _removeTimers.Clear();
        _handlers.Clear();
        _removeHandlers.Clear();
        _fixhandlers.Clear();
        _removeFixhandlers.Clear();
        instance.name = "IceTimer (0 timers)";

    }

    //清除计时器的队列
    public static void ClearTimers()
    {
        // Unlike DestroyAll, this leaves the update and fixed-update handlers registered.
        _timers.Clear();
        _removeTimers.Clear();
        instance.name = "IceTimer (0 timers)";
    }

    public static void ClearHandlers()
    {
        _handlers.Clear();
        _removeHandlers.Clear();
    }

    public static void ClearFixHandlers()
    {
        _fixhandlers.Clear();
        _removeFixhandlers.Clear();
    }

    //增加Update处理者
    public static void AddUpdateHandler(Action handler)
    {
        if (!instance.enabled)
        {
            _instance.enabled = true;
        }
        // Equal delegates are stored only once, so adding the same handler twice still runs it
        // once per frame.
        if (_handlers.Contains(handler))
        {
            return;
        }
        _handlers.Add(handler);
        _removeHandlers.Remove(handler);
    }

    //增加FixedUpdate处理者
    public static void AddFixedUpdateHandler(Action handler)
    {
        if (!instance.enabled)
        {
            _instance.enabled = true;
        }
        if (_fixhandlers.Contains(handler))
        {
            return;
        }
        _fixhandlers.Add(handler);
        _removeFixhandlers.Remove(handler);
    }
    //去除Update处理者
    public static void RemoveUpdateHandler(Action handler)
    {
        if (_handlers.Contains(handler))
        {
            _removeHandlers.Add(handler);
        }
    }
    //去除FixdUdate处理者
    public static void RemoveFixedUpdateHandler(Action handler)
    {
        if (_fixhandlers.Contains(handler))
        {
            _removeFixhandlers.Add(handler);
        }
    }


    private static IceTimer instance {
        get {
            // Unity's null check also catches a destroyed instance. That instance is replaced by
            // one found in the scene or by a new GameObject.
            if (!_instance)
            {
                _instance = FindObjectOfType(typeof(IceTimer)) as IceTimer;
                if (!_instance)
                {
                    var obj = new GameObject("IceTimer");
                    _instance = obj.AddComponent<IceTimer>();
                    DontDestroyOnLoad(obj);
                }
            }
            return _instance;
        }
    }

    static float curTime = 0;

    void Update()
    {
        int l = _handlers.Count;
        if (l > 0)
        {
            // Walks from the end, so handlers added during this loop land past the start index and
            // first run next frame.
            for (int i = l - 1; i >= 0; i--)
            {
                _handlers[i]();
            }
        }
        
        l = _removeHandlers.Count;
        if (l > 0)
        {
            // A handler removed during the loop may already have been called this frame. From the
            // next frame on it is gone.
            for (int i = l - 1; i >= 0; i--)
            {
                _handlers.Remove(_removeHandlers[i]);
            }
            _removeHandlers.Clear();
        }
    }


    void FixedUpdate()
    {
        int l = _fixhandlers.Count;
        if (l > 0)
        {
            for (int i = l - 1; i >= 0; i--)
            {
                _fixhandlers[i]();
            }
        }
        
        l = _removeFixhandlers.Count;
        if (l > 0)
        {
            for (int i = l - 1; i >= 0; i--)
            {
                _fixhandlers.Remove(_removeFixhandlers[i]);
            }
            _removeFixhandlers.Clear();
        }

        l = _timers.Count;
        if (l > 0)
        {
            // Uses real time, so Time.timeScale does not change the measured intervals, but timers
            // are only checked when FixedUpdate runs.
            curTime = Time.realtimeSinceStartup;
            for (int i = l - 1; i >= 0; i--)
            {
                _timers[i].Update(curTime);
            }
        }
        
        l = _removeTimers.Count;
        if (l > 0)
        {
            for (int i = l - 1; i >= 0; i--)
            {
                _timers.Remove(_removeTimers[i]);
            }
            _removeTimers.Clear();
        }
    }

    //app退出时销毁 
    void OnApplicationQuit()
    {
        _instance = null;
        // Destroying the object triggers OnDestroy, which empties every list.
        Destroy(gameObject);
    }

    
    void OnDestroy()
    {
        _timers.Clear();
        _handlers.Clear();
        _fixhandlers.Clear();

        _removeTimers.Clear();
        _removeHandlers.Clear();
        _removeFixhandlers.Clear();
    }
}

/// <summary>
/// Holds one timer's state and depends on IceTimer to pass in the current time.
/// </summary>
public class TimerObj
{
    public float Duration;          //时间间隔
    public int Loops;               //轮回总数
    public int curRound;            //当前轮回，从1开始
    public Action onUpdate;         //每次轮回回调
    public Action onComplete;       //动画完成回调
    public bool autoDispose;        //完成之后自动销毁
    public TimerObj(float duration, int loops, System.Action onUpdate = null,
                     System.Action onComplete = null, bool autoDispose = true)
    {
        this.Duration = duration;
        this.Loops = loops;
        this.onUpdate = onUpdate;
        this.onComplete = onComplete;
        this.autoDispose = autoDispose;
    }

    private float pauseDeltaTime;   //暂停时间，用于恢复
    private float startTime;
    private bool started; //开始

    public void Update(float curTime)
    {
        if (started)
        {
            // onUpdate fires once per round for rounds 1 through Loops, and completion runs on the
            // next check after that. For example, Duration 1 and Loops 2 fire at about 1 s and 2 s
            // and complete on the following tick. A Loops value of 0 or less completes on the
            // first check without any onUpdate.
            if (curRound <= Loops)
            {
                if ((curTime - startTime) >= Duration)
                {
                    if (onUpdate != null)
                    {
                        onUpdate();
                    }
                    // The next interval starts from this check's time, not from the time the round
                    // was due, so any lateness is carried forward.
                    startTime = curTime;
                    curRound++;
                }
            }
            else
            {
                // started is cleared first, so later checks skip this timer even before its
                // removal is applied.
                started = false;
                
                //完成后调度
                if (onComplete != null)
                {
                    onComplete();
                }
                if (autoDispose)
                {
                    IceTimer.Destroy(this);
                }
            }

        }
    }
    //开始
    public void Start()
    {
        startTime = Time.realtimeSinceStartup;
        started = true;
        curRound = 1;
    }
    //暂停
    public void Pause()
    {
        // Stores the time elapsed in the current round. Resume shifts startTime back by this
        // amount so the round continues where it stopped.
        pauseDeltaTime = Time.realtimeSinceStartup - startTime;
        started = false;
    }
    //恢复
    public void Resume()
    {
        startTime = (Time.realtimeSinceStartup - this.pauseDeltaTime);
        started = true;
    }
    //重置
    public void Reset()
    {
        startTime = Time.realtimeSinceStartup;
        curRound = 1;
        // Leaves the timer stopped; it runs again only after Start or Resume.
        started = false;
    }
    //销毁自身
    public void Dispose()
    {
        // Queues removal from IceTimer and drops both callbacks, so any later tick before the
        // removal is applied calls nothing.
        IceTimer.Remove(this);
        onUpdate = null;
        onComplete = null;
    }
}
