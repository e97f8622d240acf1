/*
 * Pickup that turns the player into a mount rider. When an object carrying PlayerModel enters its
 * trigger, that object is deactivated and a mount prefab is spawned at its position. The mount
 * takes the player's parent, layer and water state and becomes the camera target. It is stored in
 * GameSessionModel and switches the weapon manager to the mount weapon. The egg then plays its
 * pickup effect and sound and destroys itself.
 */
using System;
using Assets.BelnoFen.GameEngine.Common.Unity.Audio;
using Assets.BelnoFen.GameEngine.Common.Unity.MonoBehaviours;
using Assets.BelnoFen.Scripts.Controllers.Effects;
using Assets.BelnoFen.Scripts.Controllers.Movements;
using Assets.BelnoFen.Scripts.DataObjects.BaseObjects;
using Assets.BelnoFen.Scripts.Enums.Sounds;
using Assets.BelnoFen.Scripts.Models.Player;
using Assets.BelnoFen.Scripts.UI;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Models.BaseModels
{
    [Serializable]
    public abstract class BaseEggModel<TDataObject> : MonoBehaviour, IEggModel
        where TDataObject : BaseEgg, new()
    {
        public GameObject MauntGameObject;
        public readonly TDataObject DataObject = new TDataObject();

        public BaseObject GetDataObject()
        {
            return DataObject;
        }

        public GameObject GetMountPrefab()
        {
            return MauntGameObject;
        }

        private void OnTriggerEnter2D(Collider2D collision)
        {
            var player = collision.gameObject.GetComponent<PlayerModel>();
            if (!player) return;

            collision.gameObject.SetActive(false);

            var mount =
                Instantiate(MauntGameObject, collision.transform.position, Quaternion.identity);
            mount.transform.SetParent(player.transform.parent);
            mount.layer = collision.gameObject.layer;
            // The mount is drawn on the egg's sorting layer, read from the egg's own Renderer, so
            // both objects need a Renderer.
            mount.GetComponent<Renderer>().sortingLayerName = gameObject.GetComponent<Renderer>().sortingLayerName;
            UnityEngine.Camera.main.GetComponent<CameraMovementController>().Target =
                mount.transform;

            // The session's MountModel has to be set first, because the following lines read its
            // MovementController and pass it to CollectItem.
            GameSessionModel.MountModel =
                (Scripts.Models.Player.Mounts.MountModel) mount.GetComponent(
                    typeof(Scripts.Models.Player.Mounts.MountModel));
            // Copies whether the player was in water, so the mount starts in the same medium.
            GameSessionModel.MountModel.MovementController.IsInWater = player.MovementController.IsInWater;
            GameSessionModel.PlayerModel.IsRidingMount = true;
            SceneSingleton<WeaponManager>.Instance.SetMountWeapon();
            EffectPickUpItemController.Instance.ShowPickUpAnimation(gameObject);
            GameSessionModel.CollectItem(GameSessionModel.MountModel);
            PlayerGUIController.Instance.RefreshCurrentPlayer();

            AudioSystem.PlaySound(SoundAction.d_generic_pickup_01);
            Destroy(gameObject);
        }
    }
}
