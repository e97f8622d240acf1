using System;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.UI
{
    /// <summary>
    /// Runs its action each time a level has been loaded (put it on an object that survives the level change).
    /// </summary>
    public class ComponentExecuteActionOnLevelLoad : MonoBehaviour
    {
        public Action Action { get; set; }

        private void OnLevelWasLoaded(int level)
        {
            if (this.Action != null)
            {
                this.Action();
            }
        }
    }
}
