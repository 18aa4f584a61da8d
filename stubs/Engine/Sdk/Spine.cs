// Stand-in for the Spine runtime and spine-unity: no skeleton is drawn, but a skeleton has its
// slots and attachments, and an animation set on a track runs for its length and completes, so
// the states that wait on it move on.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class ExposedList<T> : List<T> { }

    public class Attachment
    {
        public Attachment(string name) { Name = name; }
        public string Name { get; }
    }

    public class Slot
    {
        internal readonly Dictionary<string, Attachment> attachments_ = new Dictionary<string, Attachment>();
        public Slot(string name) { Name = name; }
        public string Name { get; }
        public Attachment Attachment { get; set; }
        public override string ToString() { return Name; }
    }

    public class Skeleton
    {
        public ExposedList<Slot> Slots { get; } = new ExposedList<Slot>();

        public Slot FindSlot(string slotName) { return Slots.Find(s => s.Name == slotName); }

        public Attachment GetAttachment(string slotName, string attachmentName)
        {
            Slot slot = FindSlot(slotName);
            return slot != null && slot.attachments_.TryGetValue(attachmentName, out var a) ? a : null;
        }

        public void SetAttachment(string slotName, string attachmentName)
        {
            Slot slot = FindSlot(slotName);
            if (slot == null) { throw new System.ArgumentException("Slot not found: " + slotName); }
            slot.Attachment = attachmentName == null ? null : GetAttachment(slotName, attachmentName) ?? throw new System.ArgumentException("Attachment not found: " + attachmentName);
        }

        /// <summary>Not a runtime member: how the prefab data gives a slot its attachments.</summary>
        public void AddSlot(string name, IEnumerable<string> attachments)
        {
            var slot = new Slot(name);
            foreach (var a in attachments) { slot.attachments_[a] = new Attachment(a); }
            Slots.Add(slot);
        }
    }

    public class TrackEntry
    {
        public string Animation { get; internal set; }
        public bool Loop { get; internal set; }
        public float Delay { get; internal set; }
        public float TrackTime { get; set; }
        public float AnimationEnd { get; set; }

        /// <summary>Where the animation is: wraps when looping, else stops at the end.</summary>
        public float AnimationTime
        {
            get
            {
                if (AnimationEnd <= 0) { return 0; }
                return Loop ? TrackTime % AnimationEnd : System.Math.Min(TrackTime, AnimationEnd);
            }
        }
    }

    public class AnimationState
    {
        private readonly Dictionary<string, float> lengths_;
        private readonly Dictionary<int, TrackEntry> current_ = new Dictionary<int, TrackEntry>();
        private readonly Dictionary<int, Queue<TrackEntry>> queue_ = new Dictionary<int, Queue<TrackEntry>>();

        public AnimationState(Dictionary<string, float> lengths) { lengths_ = lengths; }

        public float TimeScale { get; set; } = 1;

        private TrackEntry Entry(string animationName, bool loop)
        {
            if (!lengths_.TryGetValue(animationName, out float length)) { throw new System.ArgumentException("Animation not found: " + animationName); }
            return new TrackEntry { Animation = animationName, Loop = loop, AnimationEnd = length };
        }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var e = Entry(animationName, loop);
            current_[trackIndex] = e;
            queue_.Remove(trackIndex);
            return e;
        }

        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            var e = Entry(animationName, loop);
            e.Delay = delay;
            // On an empty track the entry becomes current at once and its Delay is never waited
            // out, unlike Spine, which holds the animation back until the delay passes.
            if (!current_.ContainsKey(trackIndex)) { current_[trackIndex] = e; return e; }
            if (!queue_.TryGetValue(trackIndex, out var q)) { queue_[trackIndex] = q = new Queue<TrackEntry>(); }
            q.Enqueue(e);
            return e;
        }

        /// <summary>The animation on a track, or null.</summary>
        public TrackEntry GetCurrent(int trackIndex) { return current_.TryGetValue(trackIndex, out var e) ? e : null; }

        internal void Update(float delta)
        {
            foreach (var track in new List<int>(current_.Keys))
            {
                var e = current_[track];
                e.TrackTime += delta * TimeScale;
                // A finished animation gives way to the next one queued on its track.
                if (e.TrackTime >= e.AnimationEnd && queue_.TryGetValue(track, out var q) && q.Count > 0)
                {
                    var next = q.Peek();
                    // A queued entry's Delay counts from the end of the current one here; in Spine
                    // a positive delay counts from the previous entry's start, and start, complete
                    // and end events are raised, which this stub never does.
                    if (e.TrackTime >= e.AnimationEnd + next.Delay) { current_[track] = q.Dequeue(); }
                }
            }
        }
    }
}

namespace Spine.Unity
{
    public delegate void UpdateBonesDelegate(ISkeletonAnimation animated);

    public interface ISkeletonAnimation { }

    public class SkeletonRenderer : MonoBehaviour
    {
        public Skeleton skeleton = new Skeleton();
    }

    public class SkeletonAnimation : SkeletonRenderer, ISkeletonAnimation
    {
        public AnimationState state;
        public AnimationState AnimationState { get { return state; } }
        public event UpdateBonesDelegate UpdateComplete;

        private void Update()
        {
            // Only time advances; unlike spine-unity, no animation is applied to the skeleton, so
            // slots keep their attachments.
            state?.Update(Time.deltaTime);
            UpdateComplete?.Invoke(this);
        }
    }
}
