/*
 * Base for menu controls. It reports focus by reference-comparing FocusManager's selected object
 * with its own game object, so focus on a child does not count, and it looks up the parent
 * MenuActionsController in Start.
 */
using Assets.BelnoFen.GameEngine.Common.Unity.MonoBehaviours;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.UI.Controls
{
    public class BaseAtomicMenuControl : MonoBehaviour
    {
        private MenuActionsController menuController;

        public bool IsFocused
        {
            get { return object.ReferenceEquals(SceneSingleton<FocusManager>.Instance.SelectedObject, this.gameObject); }
        }

        /// <summary>
        /// Subclasses that override Start leave menuController null unless they call this.
        /// </summary>
        protected virtual void Start()
        {
            this.menuController = this.gameObject.GetComponentInParent<MenuActionsController>();
        }
    }
}
