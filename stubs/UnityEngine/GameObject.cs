// Stand-in for UnityEngine.GameObject, written for this project (Dinocide scripts on .NET); not Unity's code.
// Holds its components (a Transform first), active state, tag and layer; activation runs the behaviours'
// Awake/OnEnable/OnDisable like the engine does.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> All = new List<GameObject>();

        internal readonly List<Component> Components = new List<Component>();

        private bool activeSelfValue = true;

        private bool isBeingCloned;

        private bool isAsset;

        internal GameObject()
            : this("New Game Object")
        {
        }

        public GameObject(string name)
            : this(name, typeof(Transform), false)
        {
        }

        public GameObject(string name, params Type[] components)
            : this(name, components.FirstOrDefault(typeof(Transform).IsAssignableFrom) ?? typeof(Transform), false)
        {
            foreach (var type in components.Where(t => !typeof(Transform).IsAssignableFrom(t)))
            {
                this.AddComponent(type);
            }
        }

        internal GameObject(string name, Type transformType, bool isClone)
        {
            this.name = name;
            this.isBeingCloned = isClone;
            this.tag = "Untagged";
            All.Add(this);
            this.Attach((Component)Activator.CreateInstance(transformType, true));
        }

        internal bool IsDontDestroyOnLoad { get; set; }

        public GameObject gameObject
        {
            get { return this; }
        }

        public Transform transform
        {
            get { return (Transform)this.Components[0]; }
        }

        /// <summary>
        /// Any string is stored as the tag here, while Unity throws when the tag is not defined in
        /// the project's tag list.
        /// </summary>
        public string tag { get; set; }

        /// <summary>
        /// Any int is stored here, while Unity accepts only layers 0 to 31 and logs an error for
        /// any other value.
        /// </summary>
        public int layer { get; set; }

        public bool activeSelf
        {
            get { return this.activeSelfValue; }
        }

        public bool activeInHierarchy
        {
            get
            {
                var parent = this.transform.parent;
                return this.activeSelfValue && !this.IsDestroyed
                       && (parent == null || parent.gameObject.activeInHierarchy);
            }
        }

        internal bool IsLive
        {
            get
            {
                return !this.isBeingCloned && !this.isAsset && this.activeInHierarchy;
            }
        }

        /// <summary>
        /// Only whole names are compared here, while Unity also reads a name that holds '/' as a
        /// path down the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            return All.FirstOrDefault(o => o.activeInHierarchy && o.name == name);
        }

        /// <summary>
        /// A tag that is not defined gives null here, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            return All.FirstOrDefault(o => o.activeInHierarchy && o.tag == tag);
        }

        internal bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public void SetActive(bool value)
        {
            if (this.activeSelfValue == value)
            {
                return;
            }

            this.activeSelfValue = value;
            this.RefreshHierarchy();
        }

        public T AddComponent<T>()
            where T : Component
        {
            return (T)this.AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                return this.ReplaceTransform(componentType);
            }

            foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (var type in require.Types)
                {
                    if (type != null && this.GetComponent(type) == null)
                    {
                        this.AddComponent(type);
                    }
                }
            }

            var component = (Component)Activator.CreateInstance(componentType, true);
            this.Attach(component);
            component.RefreshLifecycle();
            return component;
        }

        public T GetComponent<T>()
        {
            return (T)(object)this.GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            return this.Components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.IsDestroyed);
        }

        internal T[] GetComponents<T>()
        {
            return this.Components.Where(c => c is T && !c.IsDestroyed).Cast<T>().ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return this.GetComponentInChildren<T>(false);
        }

        internal T GetComponentInChildren<T>(bool includeInactive)
        {
            return this.GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return this.GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var found = new List<T>();
            this.CollectInChildren(found, includeInactive);
            return found.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (var current = this.transform; current != null; current = current.parent)
            {
                if (current.gameObject.activeInHierarchy && current.gameObject.GetComponent(typeof(T)) is T found)
                {
                    return found;
                }
            }

            return default(T);
        }

        /// <summary>
        /// A message that no component receives is dropped here, while Unity's default logs an
        /// error that the message has no receiver.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (var behaviour in this.Components.OfType<MonoBehaviour>().ToArray())
            {
                behaviour.SendEngineMessage(methodName, value == null ? new object[0] : new[] { value });
            }
        }

        internal void CollectInChildren<T>(List<T> found, bool includeInactive)
        {
            if (!includeInactive && !this.activeInHierarchy)
            {
                return;
            }

            found.AddRange(this.GetComponents<T>());
            foreach (Transform child in this.transform)
            {
                child.gameObject.CollectInChildren(found, includeInactive);
            }
        }

        internal void Attach(Component component)
        {
            component.gameObject = this;
            this.Components.Add(component);
            if (component is MonoBehaviour behaviour && !this.isAsset)
            {
                FrameLoop.Behaviours.Add(behaviour);
            }
        }

        /// <summary>Takes the object and its children out of the scene: an asset (a prefab) that only clones bring in.</summary>
        internal void MarkAsAsset()
        {
            this.isAsset = true;
            All.Remove(this);
            FrameLoop.Behaviours.RemoveAll(b => b.gameObject == this);
            foreach (Transform child in this.transform)
            {
                child.gameObject.MarkAsAsset();
            }
        }

        internal void SetActiveSelfSilently(bool value)
        {
            this.activeSelfValue = value;
        }

        internal void ActivateClone()
        {
            this.isBeingCloned = false;
            foreach (Transform child in this.transform)
            {
                child.gameObject.ActivateClone();
            }

            if (this.transform.parent == null || !this.transform.parent.gameObject.isBeingCloned)
            {
                this.RefreshHierarchy();
            }
        }

        internal void RefreshHierarchy()
        {
            foreach (var component in this.Components.ToArray())
            {
                component.RefreshLifecycle();
            }

            foreach (Transform child in this.transform.Cast<Transform>().ToArray())
            {
                child.gameObject.RefreshHierarchy();
            }
        }

        private Component ReplaceTransform(Type transformType)
        {
            var old = this.transform;
            if (old.GetType() == transformType)
            {
                return old;
            }

            var replacement = (Transform)Activator.CreateInstance(transformType, true);
            replacement.gameObject = this;
            replacement.TakeOver(old);
            this.Components[0] = replacement;
            return replacement;
        }
    }
}
