/*
 * Lets the player trigger a shop action by standing in a 2D trigger and pressing Up. A
 * Player-tagged object with a PlayerModel entering the trigger starts a coroutine that checks
 * input at the end of each frame. Leaving the trigger stops every coroutine on this component. The
 * first Up press calls the subclass's InvokeAction and then destroys this component, so the action
 * runs only once.
 */
using System.Collections;

using Assets.BelnoFen.GameEngine.Common.Unity.Threading;
using Assets.BelnoFen.Scripts.Input;
using Assets.BelnoFen.Scripts.Models.Player;

using UnityEngine;

namespace Assets.BelnoFen.Scripts.SceneManagers.Shop
{
    public abstract class BaseShopEnterLeaveScript : MonoBehaviour
    {
        /// <summary>
        /// Subclasses put their scene change here; it runs at most once because the component
        /// destroys itself right after calling it.
        /// </summary>
        protected abstract void InvokeAction();

        public void OnTriggerEnter2D(Collider2D collision)
        {
            if (collision.gameObject.tag != "Player")
            {
                return;
            }

            var playerModel = collision.gameObject.GetComponent<PlayerModel>();
            if (playerModel == null)
            {
                return;
            }

            // Each qualifying enter starts a new polling coroutine; the exit handler stops all of
            // them together.
            this.StartCoroutine(this.CheckInputCoroutine());
        }

        public void OnTriggerExit2D(Collider2D collision)
        {
            if (collision.gameObject.tag != "Player")
            {
                return;
            }

            var playerModel = collision.gameObject.GetComponent<PlayerModel>();
            if (playerModel == null)
            {
                return;
            }

            this.StopAllCoroutines();
        }

        private IEnumerator CheckInputCoroutine()
        {
            while (true)
            {
                yield return Wait.ForEndOfFrame;

                if (GameInput.IsGameKeyDown(Enums.GameKey.Up, true))
                {
                    this.InvokeAction();
                    // Only this script component is destroyed, not its game object, so the trigger
                    // stops reacting while the object stays in the scene.
                    Object.Destroy(this);

                    yield break;
                }
            }
        }
    }
}
