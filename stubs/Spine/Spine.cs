// Stand-in for the skeletal-animation runtime (Spine and Spine.Unity): the skeleton data is art
// the project lacks, so every animation is a blank placeholder of one fixed length and every bone
// sits at the skeleton's origin. Track entries, queued animations, completion and the
// WaitForSpineAnimationComplete yield instruction behave as the scripts expect.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public sealed class TrackEntry
    {
        internal string animationName;
        internal bool loop;
        internal float time;
        internal int completions;
    }

    public sealed class AnimationState
    {
        /// <summary>
        /// The one length of every placeholder animation, in seconds.
        /// </summary>
        public const float AnimationLength = 1.5f;
        private readonly Dictionary<int, TrackEntry> current = new Dictionary<int, TrackEntry>();
        private readonly Dictionary<int, Queue<TrackEntry>> queued = new Dictionary<int, Queue<TrackEntry>>();

        internal TrackEntry getCurrent(int track) => current.TryGetValue(track, out TrackEntry e) ? e : null;

        /// <summary>
        /// Replaces the track's animation at once and drops what was queued.
        /// </summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            TrackEntry entry = new TrackEntry { animationName = animationName, loop = loop };
            current[trackIndex] = entry;
            queue(trackIndex).Clear();
            return entry;
        }

        /// <summary>
        /// Queued to start when the current animation ends, or its current loop.
        /// </summary>
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            if (getCurrent(trackIndex) == null) return SetAnimation(trackIndex, animationName, loop);
            TrackEntry entry = new TrackEntry { animationName = animationName, loop = loop };
            queue(trackIndex).Enqueue(entry);
            return entry;
        }

        private Queue<TrackEntry> queue(int track)
        {
            if (!queued.TryGetValue(track, out Queue<TrackEntry> q)) queued[track] = q = new Queue<TrackEntry>();
            return q;
        }

        internal void update(float delta)
        {
            foreach (int track in new List<int>(current.Keys))
            {
                TrackEntry e = current[track];
                e.time += delta;
                if (e.time < AnimationLength) continue;
                bool ended = !e.loop && e.completions > 0;
                if (!ended) e.completions++;
                if (queue(track).Count > 0) current[track] = queue(track).Dequeue();
                else if (e.loop) e.time -= AnimationLength;
            }
        }
    }

    public sealed class Bone
    {
        public float WorldX, WorldY;
    }

    public sealed class Skeleton
    {
        public void SetToSetupPose() { }
        public Bone FindBone(string boneName) => new Bone();
    }
}

namespace Spine.Unity
{
    public sealed class SkeletonAnimation : MonoBehaviour
    {
        [SerializeField] private string startingAnimation;
        public bool loop = true;
        private AnimationState m_state;
        private Skeleton m_skeleton;

        public AnimationState state
        {
            get
            {
                if (m_state == null)
                {
                    m_state = new AnimationState();
                    if (startingAnimation != null) m_state.SetAnimation(0, startingAnimation, loop);
                }
                return m_state;
            }
        }

        public Skeleton skeleton => m_skeleton ??= new Skeleton();

        /// <summary>
        /// The name of track 0's current animation; setting it starts that animation.
        /// </summary>
        public string AnimationName
        {
            get => state.getCurrent(0)?.animationName;
            set
            {
                startingAnimation = value;
                state.SetAnimation(0, value, loop);
            }
        }
    }

    /// <summary>
    /// Waits for the entry's next completion.
    /// </summary>
    public sealed class WaitForSpineAnimationComplete : YieldInstruction
    {
        private readonly TrackEntry entry;
        private readonly int completions;

        public WaitForSpineAnimationComplete(TrackEntry trackEntry)
        {
            entry = trackEntry;
            completions = trackEntry.completions;
        }

        internal bool isDone => entry.completions > completions;
    }
}
