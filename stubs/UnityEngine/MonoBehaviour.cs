// Stand-in for UnityEngine.MonoBehaviour, written for this project (Dinocide scripts on .NET); not Unity's code.
// Finds its messages by name like the engine does (Awake, OnEnable, Start, Update, ... with or without their
// arguments), runs coroutines and InvokeRepeating through the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        private static readonly Dictionary<Type, Dictionary<string, MethodInfo>> MessagesByType =
            new Dictionary<Type, Dictionary<string, MethodInfo>>();

        internal bool IsAwake { get; private set; }

        internal bool IsStarted { get; set; }

        internal bool IsEnableCalled { get; private set; }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!this.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + this.name + "' is inactive!");
                return null;
            }

            var coroutine = new Coroutine(this, routine);
            FrameLoop.Coroutines.Add(coroutine);
            coroutine.Advance();
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine)
        {
            routine?.Stop();
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (var coroutine in FrameLoop.Coroutines.Where(c => c.Owner == this && c.Routine == routine).ToArray())
            {
                coroutine.Stop();
            }
        }

        public void StopAllCoroutines()
        {
            foreach (var coroutine in FrameLoop.Coroutines.Where(c => c.Owner == this))
            {
                coroutine.Stop();
            }
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            FrameLoop.Invokes.Add(new FrameLoop.PendingInvoke(this, methodName, Time.time + time, repeatRate));
        }

        /// <summary>
        /// Internal in this stub, and with no CancelInvoke(string) overload; in Unity,
        /// CancelInvoke() is public and CancelInvoke(string methodName) cancels only that method's
        /// invokes.
        /// </summary>
        internal void CancelInvoke()
        {
            FrameLoop.Invokes.RemoveAll(i => i.Owner == this);
        }

        internal override void RefreshLifecycle()
        {
            var isLive = !this.IsDestroyed && this.gameObject.IsLive;
            if (isLive && !this.IsAwake)
            {
                this.IsAwake = true;
                this.SendEngineMessage("Awake");
                isLive = !this.IsDestroyed && this.gameObject.IsLive;
            }

            var shouldBeEnabled = isLive && this.enabled;
            if (shouldBeEnabled && !this.IsEnableCalled)
            {
                this.IsEnableCalled = true;
                this.SendEngineMessage("OnEnable");
            }
            else if (!shouldBeEnabled && this.IsEnableCalled)
            {
                this.IsEnableCalled = false;
                this.SendEngineMessage("OnDisable");
            }

            if (!isLive)
            {
                this.StopAllCoroutines();
            }
        }

        internal override void OnDestroyed()
        {
            if (this.IsEnableCalled)
            {
                this.IsEnableCalled = false;
                this.SendEngineMessage("OnDisable");
            }

            if (this.IsAwake)
            {
                this.SendEngineMessage("OnDestroy");
            }

            this.StopAllCoroutines();
            this.CancelInvoke();
        }

        internal bool SendEngineMessage(string methodName, params object[] args)
        {
            var method = this.FindMessage(methodName);
            if (method == null)
            {
                return false;
            }

            try
            {
                var parameters = method.GetParameters();
                var result = method.Invoke(this, parameters.Length == 0 ? null : args.Take(parameters.Length).ToArray());
                if (result is IEnumerator routine && this.gameObject.activeInHierarchy)
                {
                    this.StartCoroutine(routine);
                }
            }
            catch (TargetInvocationException exception)
            {
                Debug.LogException(exception.InnerException ?? exception);
            }

            return true;
        }

        internal MethodInfo FindMessage(string methodName)
        {
            var type = this.GetType();
            Dictionary<string, MethodInfo> messages;
            lock (MessagesByType)
            {
                if (!MessagesByType.TryGetValue(type, out messages))
                {
                    messages = new Dictionary<string, MethodInfo>();
                    for (var current = type; current != typeof(MonoBehaviour); current = current.BaseType)
                    {
                        foreach (var method in current.GetMethods(BindingFlags.Instance | BindingFlags.Public
                                                                  | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        {
                            if (!messages.ContainsKey(method.Name) && !method.IsGenericMethodDefinition)
                            {
                                messages[method.Name] = method;
                            }
                        }
                    }

                    MessagesByType[type] = messages;
                }
            }

            messages.TryGetValue(methodName, out var found);
            return found;
        }
    }
}
