/*
 * Spawns the player for a scene and applies carry-over state from GameSessionModel. Awake adds and
 * initializes a WeaponManager and instantiates the player as a child at this object's origin. It
 * registers that player as the session's player with no mount and, outside the main menu, creates
 * the HUD. Start then plays the level music, hands over any pending spawn weapon and mount,
 * clearing each after use, and finally restores data saved on the way to the shop.
 */
using Assets.BelnoFen.GameEngine.Common.Logging;
using Assets.BelnoFen.GameEngine.Common.Unity.Audio;
using Assets.BelnoFen.GameEngine.Common.Unity.MonoBehaviours;
using Assets.BelnoFen.Scripts.Audio;
using Assets.BelnoFen.Scripts.Controllers.Movements;
using Assets.BelnoFen.Scripts.Enums;
using Assets.BelnoFen.Scripts.Interfaces;
using Assets.BelnoFen.Scripts.Models.Player;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.UI
{
    public class PlayerSpawn : MonoBehaviour
    {
        [SerializeField] public BaseWeaponModel DefaultWeapon;
        public PlayerGUIController GUIManagerPrefab;
        public MusicId LevelMusic;
        public PlayerModel PlayerPrefab;

        private PlayerModel playerModel;

        /// <summary>
        /// In the Shop scene only health and energy are restored and the data is kept. In any other
        /// scene the position is restored too and the data is cleared, so it applies once after
        /// leaving the shop.
        /// </summary>
        private static void TryComebackFromShop()
        {
            var shopData = GameSessionModel.ComeBackFromShopData;
            if (shopData == null)
                return;

            // Prefers the mount; Awake set MountModel to null, so this is the player unless
            // something has set MountModel since.
            var target = GameSessionModel.MountModel ?? GameSessionModel.PlayerModel;
            bool isInShop = Application.loadedLevelName == "Shop";
            if (!isInShop)
            {
                // The parent is moved, not the model; for the player created in Awake, that parent
                // is this spawn object.
                target.transform.parent.position = shopData.Position;
                Global.Logger.Write("Transferring player to pre-shop position: " + shopData.Position, LogSeverity.Trace);
                GameSessionModel.ComeBackFromShopData = null;
            }
            target.DataObject.Health = shopData.DataObjectToRestore.Health;
            target.DataObject.Energy = shopData.DataObjectToRestore.Energy;
        }

        private void Awake()
        {
            var weaponManager = gameObject.AddComponent<WeaponManager>();
            weaponManager.Init(DefaultWeapon);
            GameSessionModel.ExitTriggered = false;

            if (!PlayerPrefab)
            {
                Debug.Log("Player not assigned!");
                Debug.Break();
            }

            playerModel = Instantiate(PlayerPrefab);

            playerModel.transform.parent = gameObject.transform;
            playerModel.transform.localPosition = Vector3.zero;
            playerModel.transform.localRotation = Quaternion.identity;
            playerModel.gameObject.layer = 8;
            GameSessionModel.PlayerModel = playerModel;
            GameSessionModel.MountModel = null;
            // In the main menu the player does not starve and no HUD is created.
            if (Global.IsMainMenu)
            {
                playerModel.IsStarving = false;
                return;
            }

            if (!GUIManagerPrefab)
            {
                Debug.LogError("GUIManagerNotAssigned!");
                Debug.Break();
            }

            Instantiate(GUIManagerPrefab);
        }

        /// <summary>
        /// Hides the player and puts the session's mount prefab in its place with the same layer
        /// and sorting layer, points the camera at it and switches to the mount weapon.
        /// IsRidingMount is what PlayerGUIController reads to show the mount's bars.
        /// </summary>
        private void SetCampMount()
        {
            playerModel.gameObject.SetActive(false);
            var mountModel = Instantiate(GameSessionModel.SpawnMount, playerModel.gameObject.transform.position, Quaternion.identity);

            mountModel.transform.SetParent(transform);
            mountModel.layer = playerModel.gameObject.layer;

            mountModel.GetComponent<Renderer>().sortingLayerName =
                playerModel.gameObject.GetComponent<Renderer>().sortingLayerName;
            UnityEngine.Camera.main.GetComponent<CameraMovementController>().Target = mountModel.transform;
            GameSessionModel.PlayerModel.IsRidingMount = true;
            SceneSingleton<WeaponManager>.Instance.SetMountWeapon();
        }

        private void Start()
        {
            BaseMusicManager<DinocideMusicManager>.Instance.PlayMusicById(LevelMusic, true);

            if (GameSessionModel.SpawnWeapon != null)
            {
                // With destroyObject false the weapon object is kept; the field is cleared so the
                // weapon is granted only once.
                SceneSingleton<WeaponManager>.Instance.CollectWeapon(GameSessionModel.SpawnWeapon, destroyObject:false);
                GameSessionModel.SpawnWeapon = null;
            }

            if (GameSessionModel.SpawnMount != null)
            {
                SetCampMount();
                GameSessionModel.SpawnMount = null;
            }

            TryComebackFromShop();
        }
    }
}
