// Stand-in for the Spine runtime. It has no skeleton data, so every animation lasts one second:
// Complete fires at each end of a looping one, once for a one-shot one.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public delegate void TrackEntryDelegate(TrackEntry trackEntry);

    public class TrackEntry
    {
        internal bool loop;
        internal float time;
        internal bool complete;

        public event TrackEntryDelegate Complete;

        internal void Update(float delta)
        {
            if (complete)
            {
                return;
            }
            time += delta;
            if (time >= 1)
            {
                time -= 1;
                complete = !loop;
                if (Complete != null)
                {
                    Complete(this);
                }
            }
        }
    }

    public class AnimationState
    {
        Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

        /// <summary>
        /// animationName is ignored here, so any name plays. The Spine runtime looks the name up in
        /// the skeleton data and throws ArgumentException when it is not found.
        /// </summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            TrackEntry entry = new TrackEntry();
            entry.loop = loop;
            tracks[trackIndex] = entry;
            return entry;
        }

        internal void Update(float delta)
        {
            foreach (TrackEntry entry in new List<TrackEntry>(tracks.Values))
            {
                entry.Update(delta);
            }
        }
    }
}

namespace Spine.Unity
{
    public class SkeletonGraphic : MonoBehaviour
    {
        public AnimationState AnimationState { get; } = new AnimationState();

        void Update()
        {
            AnimationState.Update(Time.deltaTime);
        }
    }
}
