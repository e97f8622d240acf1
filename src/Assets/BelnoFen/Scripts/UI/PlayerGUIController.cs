/*
 * Drives the in-level HUD: the health and energy sliders, the gem counter and the weapon icons for
 * whichever body the player controls. RefreshCurrentPlayer picks the player model or, while
 * riding, the mount model; it moves the HealthChanged and EnergyChanged subscriptions to that
 * model's data object and swaps the health bar sprites. Start finds the health bar images, sets up
 * the world-space canvas and does the first refresh. OnEnable and OnDisable manage the static
 * Instance and the gem event subscriptions.
 */
using Assets.BelnoFen.GameEngine.Common.Unity.Extensions;
using Assets.BelnoFen.GameEngine.Common.Unity.MonoBehaviours;
using Assets.BelnoFen.Scripts.Camera;
using Assets.BelnoFen.Scripts.DataObjects;
using Assets.BelnoFen.Scripts.DataObjects.CharacterObjects;
using Assets.BelnoFen.Scripts.Models.Player;
using Assets.BelnoFen.Scripts.Speedrun;
using Assets.BelnoFen.Scripts.Utilities;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.BelnoFen.Scripts.UI
{
	public class PlayerGUIController : MonoBehaviour
	{
		/// <summary>
		/// Set on enable and cleared on disable only if it still points here, so an older HUD
		/// cannot unset a newer one.
		/// </summary>
		public static PlayerGUIController Instance { get; private set; }

		#region Simple fields

		public Sprite DefaultMountWeaponIcon;
		public Sprite MountHpBarFillSprite;
		public Sprite MountHpBarIcon;

		public Sprite PlayerHpBarFillSprite;
		public Sprite PlayerHpBarIcon;

		public SpeedrunGUICotroller SpeedrunGUIPrefab;

		private WeaponManager cachedWeaponManager;

		[SerializeField]
		private Slider energybarSlider;

		[SerializeField]
		private Text gemsCounter;

		private Image healthBarImageFill;
		private Image healthBarImageIcon;
		[SerializeField]
		private Slider healthbarSlider;

		private bool isHealthbarBlinking;
		[SerializeField]
		private Image mountWeaponIcon;

		private PlayerModel player;
		private PlayerModel playerModel;

		[SerializeField]
		private Image playerWeaponIcon;

		#endregion

		public PlayerModel Player { get { return playerModel; } }

        protected bool IsHealthbarBlinking
		{
			get { return isHealthbarBlinking; }

			// Only a change from false to true starts the blink coroutine; setting false lets the
			// running loop end at its next check.
			set
			{
				if (isHealthbarBlinking == value)
					return;

				isHealthbarBlinking = value;

				if (isHealthbarBlinking)
					StartCoroutine(HealthbarBlinkingCoroutine());
			}
		}

		#region Reactions

		/// <summary>
		/// Unsubscribing from the previous data object first keeps a repeated refresh from
		/// attaching the handlers twice.
		/// </summary>
		public void RefreshCurrentPlayer()
		{
			var isRiding = GameSessionModel.PlayerModel.IsRidingMount;
			CharacterPlayer player;
			if (playerModel != null)
			{
				player = playerModel.DataObject;

				player.HealthChanged -= HealthChangedHandler;
				player.EnergyChanged -= EnergyChangedHandler;
			}

			playerModel = !isRiding
						 ? GameSessionModel.PlayerModel
						 : GameSessionModel.MountModel;

			if (playerModel == null)
			{
				Global.Logger.Write("Player model is null in PlayerGUIController");
				return;
			}

			player = playerModel.DataObject;

			// Max values are set before the values so a slider does not clamp the current value to
			// a stale maximum.
			healthbarSlider.maxValue = player.HealthMax;
			// Called directly so the slider and the blinking state match the current health at
			// once.
			HealthChangedHandler(player.Health);

			energybarSlider.maxValue = player.EnergyMax;
			energybarSlider.value = player.Energy;

			player.HealthChanged += HealthChangedHandler;
			player.EnergyChanged += EnergyChangedHandler;

			if (isRiding)
			{
				healthBarImageIcon.sprite = MountHpBarIcon;
				healthBarImageFill.sprite = MountHpBarFillSprite;
			}
			else
			{
				healthBarImageIcon.sprite = PlayerHpBarIcon;
				healthBarImageFill.sprite = PlayerHpBarFillSprite;
			}
		}
        public void SetDefaultMountWeaponIcon()
		{
			mountWeaponIcon.sprite = DefaultMountWeaponIcon;
		}

		public void UpdateGemsCounter(int value)
		{
			gemsCounter.text = value.ToString();
		}

		public void UpdateMountWeaponIcon()
		{
			mountWeaponIcon.sprite = SceneSingleton<WeaponManager>.Instance.MountWeaponComponent.AbstractWeaponDataObjectIcon;
		}

		public void UpdatePlayerWeaponIcon()
        {
            playerWeaponIcon.sprite = SceneSingleton<WeaponManager>.Instance.CurrentPlayerWeapon.AbstractWeaponDataObjectIcon;
        }

		#endregion

		#region Events handlers

		private void EnergyChangedHandler(float currentEnergy)
		{
			energybarSlider.value = currentEnergy;
		}

		private void GemsCountChangedHandler(int count)
		{
			// The count argument is ignored; the total shown is always saved gems plus this
			// session's temporary gems, so 120 and 5 show 125.
			Instance.UpdateGemsCounter(SaveGameDataContainer.Gems + GameSessionModel.TempGems);
		}

		private IEnumerator HealthbarBlinkingCoroutine()
		{
			while (isHealthbarBlinking)
			{
				// Each pass hides the fill for 0.2 s and then shows it for 0.2 s, and the flag is
				// checked only after the fill is shown again, so blinking always ends with the
				// fill visible.
				yield return new WaitForSeconds(0.2f);
				healthBarImageFill.gameObject.SetActive(false);

				yield return new WaitForSeconds(0.2f);
				healthBarImageFill.gameObject.SetActive(true);
			}
		}

		private void HealthChangedHandler(float currentHealth)
		{
			var player = playerModel.DataObject;

			healthbarSlider.value = currentHealth;
			// Blinks at or below 40% of HealthMax: with HealthMax 100, health 40 blinks and 41
			// does not.
			IsHealthbarBlinking = currentHealth <= player.HealthMax*0.4f;
		}

		private void OnDisable()
		{
			if (Instance == this)
				Instance = null;

			GameSessionModel.GemsCountChanged -= GemsCountChangedHandler;
			SaveGameDataContainer.GemsCountChanged -= GemsCountChangedHandler;

			if (playerModel != null)
			{
				playerModel.DataObject.HealthChanged -= HealthChangedHandler;
				playerModel.DataObject.EnergyChanged -= EnergyChangedHandler;
			}

			playerModel = null;
		}

		private void OnEnable()
		{
			Instance = this;

			GameSessionModel.GemsCountChanged += GemsCountChangedHandler;
			SaveGameDataContainer.GemsCountChanged += GemsCountChangedHandler;

			// healthBarImageFill stays null until Start has found it, so on the first enable Start
			// does the refresh and later re-enables refresh here.
			if (healthBarImageFill != null)
				RefreshCurrentPlayer();
		}

		#endregion

		#region Unity routines
        /// <summary>
        /// Switches the canvas to world space, rendered pixel-perfect by the GUI camera, then has
        /// ScreenStateWatcher run its resolution handling for the new setup.
        /// </summary>
        private void SetupGUICamera()
        {
            var canvas = GetComponent<Canvas>();
            var scaler = GetComponent<CanvasScaler>();

            scaler.enabled = true;
            scaler.dynamicPixelsPerUnit = 8;

            canvas.renderMode = RenderMode.WorldSpace;
            canvas.pixelPerfect = true;
            canvas.worldCamera = SceneSingleton<GUICameraSingletone>.Instance.GUICamera;
            
            SceneSingleton<ScreenStateWatcher>.Instance.OnResolutionOrScreenModeChanged();
        }
		private void Start()
		{
			if (healthbarSlider == null)
			{
				Debug.Log("Set player HP slider object!");
				Debug.Break();
			}
			if (gemsCounter == null)
			{
				Debug.Log("Set games counter object!");
				Debug.Break();
			}


			cachedWeaponManager = SceneSingleton<WeaponManager>.Instance;

			// Returning here leaves the images unset and playerModel null, so Update does nothing
			// afterwards and later enables skip the refresh.
			if (cachedWeaponManager == null)
			{
				Global.Logger.Write("WeaponManager.Instance is null in PlayerGUIController");
				return;
			}

			var healthBarTransform = transform.Find("Health bar");
			healthBarImageIcon = healthBarTransform.FindChildRecursive("PlayerIcon").GetComponent<Image>();
			healthBarImageFill = healthBarTransform.FindChildRecursive("Fill").GetComponent<Image>();

			if (cachedWeaponManager.CurrentPlayerWeapon != null)
			{
				playerWeaponIcon.sprite = cachedWeaponManager.CurrentPlayerWeapon.AbstractWeaponDataObjectIcon;
			}

		    SetupGUICamera();
			UpdateGemsCounter(SaveGameDataContainer.Gems + GameSessionModel.TempGems);

			if (GameSessionModel.SpeedrunSession != null)
				Instantiate(SpeedrunGUIPrefab);

			RefreshCurrentPlayer();
		}

		private void Update()
		{
			if (playerModel == null)
				return;

			// Health is also copied every frame, so the slider tracks health between HealthChanged
			// events; blinking changes only through the handler.
			healthbarSlider.value = playerModel.DataObject.Health;

			if (cachedWeaponManager.CurrentPlayerWeapon != null)
			{
				UpdatePlayerWeaponIcon();
			}
		}

		#endregion
	}
}
