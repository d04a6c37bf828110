// Stand-in for UnityEngine (Unity engine): MonoBehaviour, coroutines and their yield instructions, AsyncOperation
using System;
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        // awoken: Awake ran; on: OnEnable ran and OnDisable not since; started: Start ran.
        internal bool awoken, on, started;

        public static void print(object message) { Debug.Log(message); }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (go is null || !go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine);
            EngineLoop.routines.Add(c);
            c.Step();
            return c;
        }
        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in EngineLoop.routines) if (ReferenceEquals(c.owner, this) && c.root == routine) c.Stop();
        }
        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && ReferenceEquals(routine.owner, this)) routine.Stop();
        }
        public void StopAllCoroutines()
        {
            foreach (Coroutine c in EngineLoop.routines) if (ReferenceEquals(c.owner, this)) c.Stop();
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        internal Action activate;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }

    // A running coroutine, stepped by EngineLoop in the phase its last yield asked for; a yielded
    // IEnumerator runs as a child coroutine that wakes this one when it ends.
    public sealed class Coroutine : YieldInstruction
    {
        internal enum Phase { Update, Fixed, EndOfFrame, Waiting }
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        internal Phase phase;
        internal double resumeAt;
        internal Func<bool> ready;
        internal Coroutine waiter;
        internal bool done;
        internal int frame;

        internal Coroutine(MonoBehaviour owner, IEnumerator root)
        {
            this.owner = owner;
            this.root = root;
        }

        internal void Stop()
        {
            done = true;
            waiter = null;
        }

        internal void Step()
        {
            if (done) return;
            object y;
            try
            {
                if (!root.MoveNext()) { Finish(); return; }
                y = root.Current;
            }
            catch (Exception e)
            {
                EngineLoop.Report(e);
                Finish();
                return;
            }
            phase = Phase.Update;
            frame = EngineLoop.frameCount;
            resumeAt = 0;
            ready = null;
            if (y is WaitForSeconds s) resumeAt = EngineLoop.time + s.seconds;
            else if (y is WaitForFixedUpdate) phase = Phase.Fixed;
            else if (y is WaitForEndOfFrame) phase = Phase.EndOfFrame;
            else if (y is IEnumerator nested) y = owner.StartCoroutine(nested);
            else if (y is AsyncOperation op) ready = () => op.isDone;
            else if (y is WWW www) ready = () => www.isDone;
            if (y is Coroutine child && !child.done) { phase = Phase.Waiting; child.waiter = this; }
        }

        void Finish()
        {
            done = true;
            Coroutine w = waiter;
            waiter = null;
            if (w != null && !w.done) w.Step();
        }
    }
}
