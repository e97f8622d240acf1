using UnityEngine;

namespace Assets.BelnoFen.GameEngine.Common.Unity.MonoBehaviours
{
    /// <summary>
    /// The one instance of a component in the current scene: it registers itself when it awakes
    /// and unregisters when it is destroyed with its scene; one whose own Awake hides this one is found in the scene.
    /// </summary>
    public class SceneSingleton<T> : MonoBehaviour
        where T : SceneSingleton<T>
    {
        private static T instance;

        public static T Instance
        {
            get { return instance != null ? instance : (instance = FindObjectOfType<T>()); }
            private set { instance = value; }
        }

        protected virtual void Awake()
        {
            Instance = (T)this;
        }

        protected virtual void OnEnable()
        {
        }

        protected virtual void OnDestroy()
        {
            if (Instance == this)
            {
                Instance = null;
            }
        }
    }
}
