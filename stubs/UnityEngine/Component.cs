// Stand-in for UnityEngine.Component, written for this project (Dinocide scripts on .NET); not Unity's code.
// A part of a GameObject; the lookups go to its GameObject.
namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return this.gameObject.transform; }
        }

        public override string name
        {
            get { return this.gameObject != null ? this.gameObject.name : base.name; }
            set
            {
                if (this.gameObject != null)
                {
                    this.gameObject.name = value;
                }
                else
                {
                    base.name = value;
                }
            }
        }

        public string tag
        {
            get { return this.gameObject.tag; }
            set { this.gameObject.tag = value; }
        }

        /// <summary>
        /// Internal here, while Unity's Component.CompareTag is public, so code outside this
        /// assembly cannot call it on a component.
        /// </summary>
        internal bool CompareTag(string tag)
        {
            return this.gameObject.CompareTag(tag);
        }

        public T GetComponent<T>()
        {
            return this.gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return this.gameObject.GetComponentInChildren<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return this.gameObject.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return this.gameObject.GetComponentsInChildren<T>();
        }

        public T GetComponentInParent<T>()
        {
            return this.gameObject.GetComponentInParent<T>();
        }

        public void SendMessage(string methodName, object value = null)
        {
            this.gameObject.SendMessage(methodName, value);
        }

        /// <summary>
        /// RefreshLifecycle and OnDestroyed are not members of Unity's Component. Both do nothing
        /// here unless a subclass overrides them, and FrameLoop.DestroyComponent calls OnDestroyed.
        /// </summary>
        internal virtual void RefreshLifecycle()
        {
        }

        internal virtual void OnDestroyed()
        {
        }
    }
}
