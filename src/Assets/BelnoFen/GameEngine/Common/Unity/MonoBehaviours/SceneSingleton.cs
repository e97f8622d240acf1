using UnityEngine;

namespace Assets.BelnoFen.GameEngine.Common.Unity.MonoBehaviours
{
    /// <summary>
    /// The one instance of a component in the current scene: it registers itself when it awakes
    /// and unregisters when it is destroyed with its scene.
    /// </summary>
    public class SceneSingleton<T> : MonoBehaviour
        where T : SceneSingleton<T>
    {
        public static T Instance { get; private set; }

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
