// Stand-in for the Unity engine (part: MonoBehaviour, coroutines, Invoke, yield instructions), not Unity itself.
using System;
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!go.IsLive || !go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            return Coroutine.Start(this, routine);
        }
        public void StopCoroutine(IEnumerator routine) { foreach (Coroutine c in Engine.coroutines) if (c.owner == (object)this && c.routine == routine) c.done = true; }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }

        public void Invoke(string methodName, float time) { Engine.invokes.Add((this, methodName, Time.time + time)); }

        public static void print(object message) { Debug.Log(message); }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string scene;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }

    // One running routine; yielding an IEnumerator runs it as a child coroutine and waits for it.
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        object wait;
        int frame;
        float until;

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            Engine.coroutines.Add(c);
            c.Step();
            return c;
        }

        internal bool Ready
        {
            get
            {
                switch (wait)
                {
                    case Coroutine c: return c.done;
                    case AsyncOperation a: return a.isDone;
                    case WWW w: return w.isDone;
                    case WaitForSeconds _: return Engine.frameCount > frame && Time.time >= until - 1e-5f;
                    default: return Engine.frameCount > frame;
                }
            }
        }

        internal void Step()
        {
            bool more;
            try { more = routine.MoveNext(); }
            catch (Exception e) { Engine.LogException(e); more = false; }
            if (!more || done) { done = true; return; }
            wait = routine.Current;
            frame = Engine.frameCount;
            if (wait is WaitForSeconds s) until = Time.time + s.seconds;
            else if (wait is IEnumerator child) wait = Start(owner, child);
        }
    }
}
