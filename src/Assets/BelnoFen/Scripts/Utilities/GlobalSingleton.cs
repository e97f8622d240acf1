/*
 * Keeps the first instance of each derived component type alive across scene loads and destroys
 * later duplicates in their Awake. OnDestroy clears the static reference only when the instance
 * being destroyed is the one it holds.
 */
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Utilities
{
    public class GlobalSingleton<T> : MonoBehaviour
        where T : GlobalSingleton<T>
    {
        public static T Instance { get; private set; }

        protected virtual void Awake()
        {
            if (Instance != null && Instance != this)
            {
                Destroy(this.gameObject);
                return;
            }

            Instance = (T)this;
            DontDestroyOnLoad(this.gameObject);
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
