/*
 * Base for components with one reachable instance: Awake claims the static slot, Instance falls
 * back to a scene search while the slot is empty, and OnDestroy frees the slot only if it is its
 * own.
 */
using UnityEngine;

namespace Assets.BelnoFen.GameEngine.Common.Unity.MonoBehaviours
{
    public class SceneSingleton<T> : MonoBehaviour
        where T : SceneSingleton<T>
    {
        private static T instance;

        // one whose own Awake hides this one is found in the scene
        public static T Instance
        {
            get { return instance != null ? instance : (instance = FindObjectOfType<T>()); }
            private set { instance = value; }
        }

        protected virtual void Awake()
        {
            // The latest instance to wake replaces any earlier one.
            Instance = (T)this;
        }

        protected virtual void OnEnable()
        {
        }

        protected virtual void OnDestroy()
        {
            // Keeps a replaced instance from clearing its successor.
            if (Instance == this)
            {
                Instance = null;
            }
        }
    }
}
