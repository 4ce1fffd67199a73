// Stand-in for the Spine runtime (spine-csharp AnimationState/TrackEntry/Skeleton and spine-unity's
// SkeletonAnimation). There is no art, so every animation has no length: one that is set or queued
// completes on the next engine frame, raising Complete once (looping ones too), and the next queued
// one then follows.
using System.Collections.Generic;
using UnityEngine;

/// <summary>A component that plays a skeleton; its Update drives the animation state.</summary>
public class SkeletonAnimation : MonoBehaviour
{
    public Spine.AnimationState state = new Spine.AnimationState();
    public Spine.Skeleton skeleton = new Spine.Skeleton();

    /// <summary>Makes a fresh animation state, as spine-unity does: tracks and Complete subscribers are dropped.</summary>
    public void Reset()
    {
        state = new Spine.AnimationState();
    }

    private void Update()
    {
        state.Update(Time.deltaTime);
    }
}

namespace Spine
{
    public class Skeleton
    {
        public void SetSlotsToSetupPose() { }
    }

    public class TrackEntry
    {
        /// <summary>Seconds this entry has been the current one (0 when just set).</summary>
        public float time;
        public readonly string name;
        internal float delay;
        internal int startFrame;
        internal bool completed;

        internal TrackEntry(string name, float delay)
        {
            this.name = name;
            this.delay = delay;
            startFrame = Time.frameCount;
        }
    }

    public class AnimationState
    {
        public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);
        public event CompleteDelegate Complete;

        // Per track: the current entry first, then the queued ones.
        private readonly SortedDictionary<int, List<TrackEntry>> tracks = new SortedDictionary<int, List<TrackEntry>>();

        /// <summary>True once something was played and every track has finished its last entry.</summary>
        public bool IsCompelet
        {
            get
            {
                if (tracks.Count == 0) return false;
                foreach (List<TrackEntry> queue in tracks.Values)
                {
                    if (queue.Count > 1 || !queue[0].completed) return false;
                }
                return true;
            }
        }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            TrackEntry entry = new TrackEntry(animationName, 0f);
            tracks[trackIndex] = new List<TrackEntry> { entry };
            return entry;
        }

        /// <summary>Queues after the track's current entry; it starts delay seconds after that one completes.</summary>
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            List<TrackEntry> queue;
            if (!tracks.TryGetValue(trackIndex, out queue)) return SetAnimation(trackIndex, animationName, loop);
            TrackEntry entry = new TrackEntry(animationName, delay);
            queue.Add(entry);
            return entry;
        }

        internal void Update(float deltaTime)
        {
            foreach (int track in new List<int>(tracks.Keys))
            {
                List<TrackEntry> queue;
                if (!tracks.TryGetValue(track, out queue)) continue;
                TrackEntry current = queue[0];
                current.time += deltaTime;
                if (!current.completed)
                {
                    if (Time.frameCount <= current.startFrame) continue;
                    current.completed = true;
                    if (Complete != null) Complete(this, track, 1);
                }
                else if (queue.Count > 1)
                {
                    TrackEntry next = queue[1];
                    next.delay -= deltaTime;
                    if (next.delay > 0f) continue;
                    queue.RemoveAt(0);
                    next.startFrame = Time.frameCount;
                }
            }
        }
    }
}
