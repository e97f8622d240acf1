/*
 * Runs an assignable callback each time Unity reports a level load to this component; with no
 * callback set, nothing happens.
 */
using System;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.UI
{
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
