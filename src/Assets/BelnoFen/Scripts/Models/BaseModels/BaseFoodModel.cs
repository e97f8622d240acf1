/*
 * Food pickup: any object with an ICharacterPlayerModel component that enters the trigger eats it
 * and gains the food's satiety value. The pickup effect then plays and the food destroys itself.
 */
using System;
using Assets.BelnoFen.Scripts.Controllers.Effects;
using Assets.BelnoFen.Scripts.DataObjects.BaseObjects;
using Assets.BelnoFen.Scripts.Interfaces;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Models.BaseModels
{
    [Serializable]
    public abstract class BaseFoodModel<TDataObject> : MonoBehaviour, IFoodModel
        where TDataObject : BaseFood, new()
    {
        public readonly TDataObject DataObject = new TDataObject();
        
        public BaseFood AbstractFoodDataObject { get { return DataObject; } }
        
        private void OnTriggerEnter2D(Collider2D collider2D)
        {
            var character = collider2D.gameObject.GetComponent<ICharacterPlayerModel>();
            if (character == null)
            {
                return;
            }
			// In the main menu the food stays in place, even when a character reaches it.
			if (Global.IsMainMenu){
				return ;
			}

            var food = DataObject;
            character.EatFood(food.SatietyValue);

            EffectPickUpItemController.Instance.ShowPickUpAnimation(gameObject);
            Destroy(gameObject);
        }
    }
}
