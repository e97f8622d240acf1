/*
 * Keeps a single UIHelpers object alive across scene loads. The first instance persists and
 * activates all its direct children, and any later instance destroys its own GameObject.
 */
using UnityEngine;

namespace Assets.BelnoFen.Scripts.UI
{
    public class UIHelpers : MonoBehaviour
    {
        public static UIHelpers Instance { get; private set; }

        private void Awake()
        {
            if (Instance != null)
            {
                Destroy(gameObject);
                return;
            }

            DontDestroyOnLoad(gameObject);
            Instance = this;
            var t = transform;
            var count = t.childCount;
            for (int i = 0; i < count; i++)
            {
                t.GetChild(i).gameObject.SetActive(true);
            }
        }
    }
}
