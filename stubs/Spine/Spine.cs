// Stand-in for Spine runtime (skeletal animation): animation tracks and skins as plain state; nothing is drawn
using System.Collections.Generic;

namespace Spine
{
    // Per track: the playing animation and a queue of animations waiting for their delay.
    public class AnimationState
    {
        class Entry { public string name; public bool loop; public float delay; }

        readonly Dictionary<int, Entry> current = new Dictionary<int, Entry>();
        readonly Dictionary<int, List<Entry>> queued = new Dictionary<int, List<Entry>>();
        readonly Dictionary<int, float> trackTime = new Dictionary<int, float>();

        public void SetAnimation(int trackIndex, string animationName, bool loop)
        {
            current[trackIndex] = new Entry { name = animationName, loop = loop };
            trackTime[trackIndex] = 0f;
            queued.Remove(trackIndex);
        }

        // The queued animation starts delay seconds after the one before it (at the next update
        // where the delay is 0 or less, as animation lengths are not known here).
        public void AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            if (!current.ContainsKey(trackIndex)) { SetAnimation(trackIndex, animationName, loop); return; }
            if (!queued.TryGetValue(trackIndex, out List<Entry> q)) queued[trackIndex] = q = new List<Entry>();
            q.Add(new Entry { name = animationName, loop = loop, delay = delay });
        }

        internal void Update(float delta)
        {
            foreach (int track in new List<int>(queued.Keys))
            {
                List<Entry> q = queued[track];
                trackTime[track] += delta;
                if (trackTime[track] < q[0].delay) continue;
                current[track] = q[0];
                trackTime[track] = 0f;
                q.RemoveAt(0);
                if (q.Count == 0) queued.Remove(track);
            }
        }

        internal string Current(int trackIndex)
        {
            return current.TryGetValue(trackIndex, out Entry e) ? e.name : null;
        }

        // The names of the playing animations, track by track.
        public override string ToString()
        {
            var names = new List<string>();
            foreach (var pair in current) names.Add(pair.Value.name);
            return string.Join(", ", names);
        }
    }

    public class Skeleton
    {
        internal string skin;

        public void SetSkin(string skinName) { skin = skinName; }
        // Slots hold nothing to reset: nothing is drawn.
        public void SetSlotsToSetupPose() { }
    }
}

namespace Spine.Unity
{
    // The game names the component both with and without its namespace; the usable component is
    // the global SkeletonAnimation below, which is this one.
    public abstract class SkeletonAnimation : UnityEngine.MonoBehaviour
    {
        public string initialSkinName;
        public float timeScale = 1f;
        public Spine.AnimationState state = new Spine.AnimationState();
        public Spine.Skeleton skeleton { get; private set; }

        public string AnimationName { get { return state.Current(0); } }

        void Awake() { Initialize(false); }

        public void Initialize(bool overwrite)
        {
            if (skeleton != null && !overwrite) return;
            skeleton = new Spine.Skeleton();
            if (!string.IsNullOrEmpty(initialSkinName)) skeleton.SetSkin(initialSkinName);
            if (overwrite) state = new Spine.AnimationState();
        }

        void Update() { state.Update(UnityEngine.Time.deltaTime * timeScale); }
    }
}

public class SkeletonAnimation : Spine.Unity.SkeletonAnimation { }
