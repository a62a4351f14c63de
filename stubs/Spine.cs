// Stand-in for the Spine runtime (Spine, Spine.Unity), not Spine itself: there is no skeleton data,
// so an animation is only its name, and each one completes after AnimationState.length seconds of
// game time. Only the members the game calls.
using UnityEngine;

namespace Spine
{
    public class TrackEntry
    {
        public readonly string animationName;
        internal float time;
        internal TrackEntry(string animationName) { this.animationName = animationName; }
        public bool IsComplete => time >= AnimationState.length;
    }

    public class AnimationState
    {
        public static float length = 0.4f;
        internal TrackEntry current;
        readonly System.Collections.Generic.Queue<TrackEntry> queued = new System.Collections.Generic.Queue<TrackEntry>();

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            queued.Clear();
            return current = new TrackEntry(animationName);
        }

        /// <summary>Plays after the current animation completes (delay is not kept).</summary>
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            var entry = new TrackEntry(animationName);
            if (current == null) current = entry;
            else queued.Enqueue(entry);
            return entry;
        }

        internal void Update(float deltaTime)
        {
            if (current == null) return;
            current.time += deltaTime;
            if (current.IsComplete && queued.Count > 0) current = queued.Dequeue();
        }
    }
}

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        public Spine.AnimationState state = new Spine.AnimationState();
        public Spine.AnimationState AnimationState => state;
        public string AnimationName => state.current?.animationName;

        void Update() => state.Update(Time.deltaTime);
    }

    public class SkeletonGraphic : SkeletonAnimation { }

    public class WaitForSpineAnimationComplete : CustomYieldInstruction
    {
        readonly TrackEntry entry;
        public WaitForSpineAnimationComplete(TrackEntry entry) { this.entry = entry; }
        public override bool keepWaiting => !entry.IsComplete;
    }
}
