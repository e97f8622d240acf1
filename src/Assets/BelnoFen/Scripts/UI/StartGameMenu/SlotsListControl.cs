/*
 * Builds the start menu's list of three save slots and keeps it in step with SaveGameUtility.
 * Start clears any child objects and creates one SlotControl per slot id from the prefab. It
 * chooses each slot's icon and buttons by whether a save exists, and hooks the slot's start and
 * delete events to the menu actions. UpdateSlots repeats the icon and button choice whenever
 * SaveGameManager raises GameSaveUpdate, which it is subscribed to while enabled. After either
 * step, the first slot's continue button takes focus, or its new-game button if that slot is free.
 */
using Assets.BelnoFen.GameEngine.Common.Unity.MonoBehaviours;
using Assets.BelnoFen.Scripts.Enums;
using Assets.BelnoFen.Scripts.Helpers;
using Assets.BelnoFen.Scripts.UI.Controls;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.UI.StartGameMenu
{
    public class SlotsListControl : MonoBehaviour
    {
        private const int SlotsCount = 3;

        public MenuActionsController MenuActionsController;

        public SlotControl SlotControlPrefab;

        /// <summary>
        /// Indexed by slot id, so each sprite array needs at least SlotsCount entries.
        /// </summary>
        public Sprite[] SlotFreeSprites;

        public Sprite[] SlotUsedSprites;

        private SlotControl[] slotsControls;

        private void SlotControlDeleteGameHandler(byte slotId)
        {
            // Deletion waits for confirmation: Yes calls MenuActionsController.DeleteGame with the
            // slot, and No does nothing.
            var dialog = AtomicMessagebox.ShowMessage(
                Localizer.Get(UILocalizationKeys.StartGameMenu_DialogDeleteGame_Text),
                positiveButtonAction: () => { MenuActionsController.DeleteGame(slotId); },
                negativeButtonAction: () => { },
                positiveButtonCustomText: Localizer.Get(UILocalizationKeys.Button_Yes),
                negativeButtonCustomText: Localizer.Get(UILocalizationKeys.Button_No));
            dialog.DisableScrolling();
        }

        private void SlotControlStartGameHandler(byte slotId)
        {
            MenuActionsController.ShowStartGameMessageBox(slotId);
        }

        private void Start()
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                // Destroy is deferred, so childCount stays the same while this loop runs.
                Destroy(transform.GetChild(i).gameObject, 0);
            }

            var container = transform;
            slotsControls = new SlotControl[SlotsCount];
            for (byte slotId = 0; slotId < SlotsCount; slotId++)
            {
                var slotControl = Instantiate(SlotControlPrefab);
                var slotUsed = SaveGameUtility.IsSaveExists(slotId);

                slotControl.SlotId = slotId;
                slotControl.ImageSprite = slotUsed ? SlotUsedSprites[slotId] : SlotFreeSprites[slotId];
                slotControl.IsSlotUsed = slotUsed;

                slotControl.StartGame += SlotControlStartGameHandler;
                slotControl.DeleteGame += SlotControlDeleteGameHandler;

                var t = slotControl.transform;
                t.SetParent(container);
                // Scale is reset to one after parenting because SetParent keeps world scale, which
                // can leave the instance scaled by the container.
                t.localScale = Vector3.one;

                slotsControls[slotId] = slotControl;

                if (slotId != 0)
                {
                    continue;
                }

                UI.FocusManager.Focus(slotUsed ? slotControl.ButtonContinueControl : slotControl.ButtonNewGameControl);
            }
        }

        private void UpdateSlots()
        {
            for (byte slotId = 0; slotId < SlotsCount; slotId++)
            {
                // IsSlotUsed is set before the sprite so that the sprite choice reads the
                // refreshed value.
                slotsControls[slotId].IsSlotUsed = SaveGameUtility.IsSaveExists(slotId);
                slotsControls[slotId].ImageSprite = slotsControls[slotId].IsSlotUsed
                                                        ? SlotUsedSprites[slotId]
                                                        : SlotFreeSprites[slotId];

                if (slotId != 0)
                {
                    continue;
                }

                UI.FocusManager.Focus(!slotsControls[slotId].IsSlotUsed
                                          ? slotsControls[slotId].ButtonNewGameControl
                                          : slotsControls[slotId].ButtonContinueControl);
            }
        }

        public void OnSaveGameUpdate()
        {
            UpdateSlots();
        }

        private void OnEnable()
        {
            // The subscription follows the enabled state, so a disabled list stops reacting to
            // save changes and the singleton holds no handler for it.
            SceneSingleton<SaveGameManager>.Instance.GameSaveUpdate += UpdateSlots;
        }

        private void OnDisable()
        {
            SceneSingleton<SaveGameManager>.Instance.GameSaveUpdate -= UpdateSlots;
        }
    }
}
