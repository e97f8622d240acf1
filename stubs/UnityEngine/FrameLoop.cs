// Part of the stand-in for the Unity engine, written for this project (Dinocide scripts on .NET); not Unity's API.
// The engine's player loop, which the host and the tests drive: one RunFrame call is one frame of the given length.
// Order as in the engine: Start, fixed steps (FixedUpdate, physics, WaitForFixedUpdate), Update, invokes and
// coroutines, LateUpdate, WaitForEndOfFrame, then the destroys that are due.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Unity has no public class like this: its player loop runs by itself. Here no frame, Start,
    /// coroutine step or due destroy happens until a host or test calls RunFrame.
    /// </summary>
    public static class FrameLoop
    {
        internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();

        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();

        internal static readonly List<PendingInvoke> Invokes = new List<PendingInvoke>();

        private static readonly List<KeyValuePair<Object, float>> PendingDestroys = new List<KeyValuePair<Object, float>>();

        private static float fixedTimeAccumulator;

        /// <summary>Runs after each FixedUpdate pass with the step length (the physics of the stand-in).</summary>
        internal static event Action<float> PhysicsStep;

        public static bool IsQuitting { get; internal set; }

        public static void RunFrame(float deltaSeconds)
        {
            Time.Advance(deltaSeconds);
            SceneManagement.SceneManager.LoadPendingScene();
            CallStarts();

            fixedTimeAccumulator += Time.deltaTime;
            var frameDeltaTime = Time.deltaTime;
            while (fixedTimeAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f)
            {
                fixedTimeAccumulator -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
                PhysicsStep?.Invoke(Time.fixedDeltaTime);
                ResumeCoroutines(Coroutine.Phase.FixedUpdate);
                Time.deltaTime = frameDeltaTime;
            }

            Broadcast("Update");
            RunInvokes();
            ResumeCoroutines(Coroutine.Phase.Update);
            Broadcast("LateUpdate");
            ResumeCoroutines(Coroutine.Phase.EndOfFrame);
            RunDestroys();
        }

        /// <summary>Sends an engine message (OnApplicationFocus, OnLevelWasLoaded...) to every live behaviour.</summary>
        public static void Broadcast(string message, params object[] args)
        {
            foreach (var behaviour in Behaviours.ToArray())
            {
                if (behaviour.IsEnableCalled && !behaviour.IsDestroyed)
                {
                    behaviour.SendEngineMessage(message, args);
                }
            }
        }

        /// <summary>Destroys at once every object of the scene: what is not DontDestroyOnLoad nor DontSave.</summary>
        internal static void DestroySceneObjects()
        {
            foreach (var gameObject in GameObject.All.ToArray())
            {
                if (gameObject.transform.parent == null && !gameObject.IsDontDestroyOnLoad
                    && (gameObject.hideFlags & HideFlags.DontSave) == 0)
                {
                    DestroyNow(gameObject);
                }
            }
        }

        internal static void ScheduleDestroy(Object obj, float time)
        {
            PendingDestroys.Add(new KeyValuePair<Object, float>(obj, time));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.IsDestroyed)
            {
                return;
            }

            if (obj is GameObject gameObject)
            {
                foreach (Transform child in gameObject.transform.Cast<Transform>().ToArray())
                {
                    DestroyNow(child.gameObject);
                }

                foreach (var component in gameObject.Components.ToArray().Reverse())
                {
                    DestroyComponent(component);
                }

                gameObject.IsDestroyed = true;
                gameObject.transform.DetachFromParent();
                GameObject.All.Remove(gameObject);
                return;
            }

            if (obj is Component single)
            {
                DestroyComponent(single);
                single.gameObject.Components.Remove(single);
                return;
            }

            obj.IsDestroyed = true;
        }

        private static void DestroyComponent(Component component)
        {
            if (component.IsDestroyed)
            {
                return;
            }

            component.OnDestroyed();
            component.IsDestroyed = true;
            if (component is MonoBehaviour behaviour)
            {
                Behaviours.Remove(behaviour);
            }
        }

        private static void CallStarts()
        {
            foreach (var behaviour in Behaviours.ToArray())
            {
                if (behaviour.IsEnableCalled && !behaviour.IsStarted && !behaviour.IsDestroyed)
                {
                    behaviour.IsStarted = true;
                    behaviour.SendEngineMessage("Start");
                }
            }
        }

        private static void RunInvokes()
        {
            foreach (var invoke in Invokes.ToArray())
            {
                if (invoke.Time > Time.time || !Invokes.Contains(invoke))
                {
                    continue;
                }

                if (invoke.RepeatRate > 0f)
                {
                    invoke.Time += invoke.RepeatRate;
                }
                else
                {
                    Invokes.Remove(invoke);
                }

                if (invoke.Owner.isActiveAndEnabled)
                {
                    invoke.Owner.SendEngineMessage(invoke.MethodName);
                }
            }
        }

        private static void ResumeCoroutines(Coroutine.Phase phase)
        {
            foreach (var coroutine in Coroutines.ToArray())
            {
                if (coroutine.IsReady(phase))
                {
                    coroutine.Advance();
                }
            }

            Coroutines.RemoveAll(c => c.IsDone);
        }

        private static void RunDestroys()
        {
            var due = PendingDestroys.Where(p => p.Value <= Time.time).ToArray();
            PendingDestroys.RemoveAll(p => p.Value <= Time.time);
            foreach (var pair in due)
            {
                DestroyNow(pair.Key);
            }
        }

        internal sealed class PendingInvoke
        {
            public PendingInvoke(MonoBehaviour owner, string methodName, float time, float repeatRate)
            {
                this.Owner = owner;
                this.MethodName = methodName;
                this.Time = time;
                this.RepeatRate = repeatRate;
            }

            public MonoBehaviour Owner { get; private set; }

            public string MethodName { get; private set; }

            public float Time { get; set; }

            public float RepeatRate { get; private set; }
        }
    }
}
