/*
 * Gem pickup collected by solid collision, not by trigger: a "Player"-tagged object with
 * PlayerModel receives the gem's value, then the pickup effect plays and the gem is destroyed.
 */
using Assets.BelnoFen.Scripts.Controllers.Effects;
using Assets.BelnoFen.Scripts.DataObjects.BaseObjects;
using Assets.BelnoFen.Scripts.Interfaces;
using Assets.BelnoFen.Scripts.Models.Player;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Models.BaseModels
{
    public abstract class BaseGemModel<TDataObject> : MonoBehaviour, IGemModel
        where TDataObject : BaseGem, new()
    {
        public readonly TDataObject DataObject = new TDataObject();
        
        public BaseGem AbstractGemDataObject { get { return DataObject; } }
        
        private void OnCollisionEnter2D(Collision2D collision2D)
        {
            if (collision2D.gameObject.tag == "Player")
            {
                GameObject player = collision2D.gameObject;
                PlayerModel p = player.GetComponent<PlayerModel>();
                // A "Player"-tagged object without PlayerModel leaves the gem in place; other tags
                // are ignored entirely.
                if (p != null)
                {
                    var gem = DataObject;
                    p.CollectGem(gem.GemValue);
                    EffectPickUpItemController.Instance.ShowPickUpAnimation(gameObject);
                    Destroy(gameObject);
                }
            }
        }
    }
}
