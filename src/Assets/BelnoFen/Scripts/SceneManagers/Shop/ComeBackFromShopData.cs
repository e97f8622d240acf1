/*
 * Captures what is needed to get back from the shop to the level. Construction records the loaded
 * level name and the active character's data object, using the mount when one exists and the
 * player otherwise. It also stores a spawn position one unit above that character and the parallax
 * camera position, and writes the current weapon and mount to the session spawn data.
 * SaveGoFromShop later refreshes the data object and spawn data but leaves the level name and
 * positions untouched.
 */
using Assets.BelnoFen.GameEngine.Common.Unity.MonoBehaviours;
using Assets.BelnoFen.Scripts.Camera;
using Assets.BelnoFen.Scripts.DataObjects;
using Assets.BelnoFen.Scripts.DataObjects.CharacterObjects;
using Assets.BelnoFen.Scripts.UI;

using UnityEngine;

namespace Assets.BelnoFen.Scripts.SceneManagers.Shop
{
    public class ComeBackFromShopData
    {
        public ComeBackFromShopData()
        {
            this.SaveGoToShop();
        }

        public CharacterPlayer DataObjectToRestore { get; private set; }

        public string LevelSceneName { get; private set; }

        public Vector3 Position { get; private set; }

        public Vector3 ParallaxCameraPosition { get; private set; }

        public void SaveGoFromShop()
        {
            this.SaveData(false);
        }

        private void SaveData(bool savePosition)
        {
            // The mount takes priority over the player whenever the session has one.
            var playerModel = GameSessionModel.MountModel ?? GameSessionModel.PlayerModel;
            this.DataObjectToRestore = playerModel.DataObject;

            if (savePosition)
            {
                // Shifted one unit up: a character at (5, 0, 0) is stored as (5, 1, 0).
                this.Position = playerModel.transform.position + Vector3.up;

                var parallaxCamera = SceneSingleton<ParallaxCameraController>.Instance.ParallaxCamera.gameObject;
                if (parallaxCamera != null)
                {
                    this.ParallaxCameraPosition = parallaxCamera.transform.position;
                }
            }

            GameSessionModelHelper.SaveCurrentWeaponToGameSessionSpawnData();
            GameSessionModelHelper.SaveCurrentMountToGameSessionSpawnData();
        }

        private void SaveGoToShop()
        {
            this.LevelSceneName = Application.loadedLevelName;
            this.SaveData(true);
        }
    }
}
