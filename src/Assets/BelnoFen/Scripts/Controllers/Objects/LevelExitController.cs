/*
 * When a Player-tagged collider enters, disables this trigger so later contacts cannot fire it
 * again, then tells GameSessionModel to finish the level.
 */
using Assets.BelnoFen.Scripts.UI;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Controllers.Objects
{
    public class LevelExitController : MonoBehaviour
    {
        private void OnTriggerEnter2D(Collider2D collider2D)
        {
            if (collider2D.gameObject.tag != "Player")
            {
                return;
            }
            GetComponent<Collider2D>().enabled = false;
            GameSessionModel.FinishLevel();
        }
    }
}
