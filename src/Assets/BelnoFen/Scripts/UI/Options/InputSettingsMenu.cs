/*
 * Builds a key-rebinding screen. On Start it reads the live bindings from GameInput, spawns one
 * entry per GameKey under ParentForControlsEntries, and wires each entry's edit actions to open
 * InputKeybinderDialog. Each confirmed key goes through ApplyKeyBindingChange, which updates both
 * the bindings dictionary and the matching entry's display. Save pushes the bindings into
 * GameInput and persists them. Cancel, or pressing Start or Jump_C, only destroys the menu and
 * never calls SetBindings.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.BelnoFen.GameEngine.Common;
using Assets.BelnoFen.GameEngine.Common.Extensions;
using Assets.BelnoFen.GameEngine.Common.GenericInput;
using Assets.BelnoFen.GameEngine.Common.Unity.MonoBehaviours;
using Assets.BelnoFen.Scripts.Enums;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.BelnoFen.Scripts.UI.Options
{
    using Input = Assets.BelnoFen.Scripts.Input.GameInput;

    public class InputSettingsMenu : SceneSingleton<InputSettingsMenu>
    {
        /// <summary>
        /// Bindings being edited, keyed by GameKey; filled in Start, changed by
        /// ApplyKeyBindingChange, and handed to GameInput only by OnSave.
        /// </summary>
        private Dictionary<GameKey, KeyBinding> currentKeyBindings;
        public Button ButtonCancel;
        public Button ButtonSave;

        /// <summary>
        /// One UI entry per GameKey, filled in Start; FixNavigation takes its first and last
        /// entries.
        /// </summary>
        private Dictionary<GameKey, InputSettingsEntry> inputSettingsEntries;

        public InputSettingsEntry InputSettingsEntryPrefab;

        public Transform ParentForControlsEntries;

        public ScrollRect ScrollRect;

        public static InputSettingsMenu ShowMenu()
        {
            // Spawns a fresh menu from the prefab registered on ControlsPrefabs; that instance's
            // Start then builds the entries.
            return Instantiate(SceneSingleton<ControlsPrefabs>.Instance.InputSettingsMenu);
        }

        public void OnCancel()
        {
            Close();
        }

        public void OnEditPrimaryKey(GameKey gameKey)
        {
            InputKeybinderDialog.Show(
                gameKey,
                newKeyCode => ApplyKeyBindingChange(gameKey, newKeyCode, true),
                currentKeyBindings);
        }

        public void OnEditSecondaryKey(GameKey gameKey)
        {
            InputKeybinderDialog.Show(
                gameKey,
                newKeyCode => { ApplyKeyBindingChange(gameKey, newKeyCode, gameKey == GameKey.Start); },
                currentKeyBindings);
        }

        public void OnSave()
        {
            // Bindings are applied before GameInput saves them, then the config is saved and the
            // menu destroyed.
            Input.Instance.SetBindings(currentKeyBindings);
            Input.Instance.Save();
            Global.Config.SaveSettings();
            Close();
        }

        /// <summary>
        /// Rebuilds the binding with one slot replaced: with (Key A, AltKey B), a primary edit to C
        /// gives (C, B) and a secondary edit gives (A, C). The indexers throw KeyNotFoundException
        /// for a GameKey that Start never loaded.
        /// </summary>
        private void ApplyKeyBindingChange(GameKey gameKey, KeyCode newKeyCode, bool isPrimary)
        {
            var currentBinding = currentKeyBindings[gameKey];
            currentBinding = new KeyBinding(isPrimary ? newKeyCode : currentBinding.Key,
                                            isPrimary ? currentBinding.AltKey : newKeyCode);

            currentKeyBindings[gameKey] = currentBinding;

            // The entry's KeyBinding is reassigned so its display matches the dictionary.
            inputSettingsEntries[gameKey].KeyBinding = currentBinding;
        }

        private void Close()
        {
            Destroy(gameObject);
        }

        /// <summary>
        /// Wraps navigation around the list: from Cancel or Save, up goes to the last entry's first
        /// Selectable and down goes to the first entry's. First() and Last() throw on an empty
        /// dictionary, so at least one GameKey is needed.
        /// </summary>
        private void FixNavigation()
        {
            var topEntry = inputSettingsEntries.First();
            var selectableTop = topEntry.Value.gameObject.GetComponentInChildren<Selectable>();

            var bottomEntry = inputSettingsEntries.Last();
            var selectableBottom = bottomEntry.Value.gameObject.GetComponentInChildren<Selectable>();

            // Navigation is a struct, so it is copied, edited and assigned back; editing the copy
            // alone would leave the button unchanged.
            var navigationCancel = ButtonCancel.navigation;
            navigationCancel.selectOnUp = selectableBottom;
            navigationCancel.selectOnDown = selectableTop;
            ButtonCancel.navigation = navigationCancel;

            var navigationSave = ButtonSave.navigation;
            navigationSave.selectOnUp = selectableBottom;
            navigationSave.selectOnDown = selectableTop;
            ButtonSave.navigation = navigationSave;
        }

        private void Start()
        {
            currentKeyBindings = Input.Instance.GetKeyBindings();

            inputSettingsEntries = new Dictionary<GameKey, InputSettingsEntry>();

            var allGameKeys = EnumExtensions.GetValues<GameKey>();

            foreach (var gameKey in allGameKeys)
            {
                var newInputSettingsEntry = Instantiate(InputSettingsEntryPrefab);

                newInputSettingsEntry.GameKey = gameKey;
                // Throws if GetKeyBindings returned no binding for one of the GameKey values.
                newInputSettingsEntry.KeyBinding = currentKeyBindings[gameKey];

                newInputSettingsEntry.ActionEditPrimaryKey = OnEditPrimaryKey;
                newInputSettingsEntry.ActionEditSecondaryKey = OnEditSecondaryKey;

                newInputSettingsEntry.transform.SetParent(ParentForControlsEntries);
                inputSettingsEntries[gameKey] = newInputSettingsEntry;
            }

            // A normalized position of 1 shows the top of the list.
            ScrollRect.verticalNormalizedPosition = 1;

            FixNavigation();

            // Selecting Cancel is passed through ExecuteInMainThread rather than set directly in
            // Start.
            ClientThreading.Current.ExecuteInMainThread(
                () => { EventSystem.current.SetSelectedGameObject(ButtonCancel.gameObject); });
        }

        private void Update()
        {
            // Either key closes the menu the same way as Cancel, without saving.
            if (Input.IsGameKeyDown(GameKey.Start, true) || Input.IsGameKeyDown(GameKey.Jump_C, true))
            {
                OnCancel();
            }
        }
    }
}
