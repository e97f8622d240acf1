/*
 * Copies the EventSystem selection into SelectedObject each frame. On each change it clears
 * IsFocused on the IAtomicFocusableControl components under the old object and sets it under the
 * new one. Every new selection is pushed onto a history stack. When the EventSystem selection
 * becomes null, the most recent entry that still exists is selected again. The static Focus
 * methods only set the EventSystem selection, and Update picks the change up on the next frame.
 */
using System.Collections.Generic;
using Assets.BelnoFen.GameEngine.Common.Unity.MonoBehaviours;
using Assets.BelnoFen.Scripts.Extensions;
using Assets.BelnoFen.Scripts.UI.Controls;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.BelnoFen.Scripts.UI
{
    public class FocusManager : SceneSingleton<FocusManager>

    {
        /// <summary>
        /// Entries leave only when popped during a restore, so repeated switches such as A, B, A
        /// push every selection.
        /// </summary>
        private readonly Stack<GameObject> focusHistory = new Stack<GameObject>(50);

        private GameObject selectedObject;

        public GameObject SelectedObject
        {
            get { return this.selectedObject; }

            private set
            {
                // A null value is ignored, so clearing the selection keeps the previous object as
                // SelectedObject.
                if (value == null || this.selectedObject == value) return;

                if (this.selectedObject != null)
                {
                    // The true argument includes inactive children, so hidden controls are also
                    // updated.
                    this.selectedObject.GetComponentsInChildren<IAtomicFocusableControl>(true)
                        .ForEach(e => { e.IsFocused = false; });
                }

                this.selectedObject = value;

                if (this.selectedObject == null) return;

                // The current object sits on top of the history. A restore therefore pops it first
                // and selects it again if it still exists.
                this.focusHistory.Push(this.selectedObject);

                var isFoundSelectableControl = false;
                this.selectedObject.GetComponentsInChildren<IAtomicFocusableControl>(true)
                    .ForEach(
                        e =>
                        {
                            e.IsFocused = true;
                            isFoundSelectableControl = true;
                        });

                // The selection still stands; only an error is logged.
                if (!isFoundSelectableControl)
                {
                    Debug.LogError(typeof(IAtomicFocusableControl).FullName + " not found for UI control: "
                                   + this.selectedObject.name);
                }
            }
        }

        public static void Focus(Selectable control)
        {
            EventSystem.current.SetSelectedGameObject(control.gameObject);
        }


        public static void Focus(GameObject control)
        {
            EventSystem.current.SetSelectedGameObject(control);
        }


        private GameObject GetLastValidHistoryEntry()
        {
            while (this.focusHistory.Count > 0)
            {
                var foundObject = this.focusHistory.Pop();
                // Destroyed objects compare equal to null under Unity's == operator and are
                // discarded here.
                if (foundObject != null) return foundObject;
            }

            return null;
        }

        private void Update()
        {
            var eventSystem = EventSystem.current;
            if (eventSystem == null)
            {
                return;
            }


            var currentSelectedObject = eventSystem.currentSelectedGameObject;
            if (currentSelectedObject != null)
            {
                this.SelectedObject = eventSystem.currentSelectedGameObject;
                return;
            }


            // When the history is empty this passes null, and the selection stays cleared.
            eventSystem.SetSelectedGameObject(this.GetLastValidHistoryEntry());
        }
    }
}
