/*
 * A modal prompt that waits for a keyboard key to be released and reports it through KeyBound as
 * the new binding for GameKey. Show instantiates the prefab, wires the callback and hands over the
 * current bindings. Start then captures game input and hooks ThreadHelperUpdateHandler onto the
 * per-update event, and OnDestroy undoes both. The handler closes the dialog on Escape, on a key
 * already bound to the same game key, or after reporting a new key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.BelnoFen.GameEngine.Common;
using Assets.BelnoFen.GameEngine.Common.Extensions;
using Assets.BelnoFen.GameEngine.Common.GenericInput;
using Assets.BelnoFen.GameEngine.Common.Unity.MonoBehaviours;
using Assets.BelnoFen.Scripts.Enums;
using Assets.BelnoFen.Scripts.Helpers;
using Assets.BelnoFen.Scripts.Input;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.BelnoFen.Scripts.UI.Options
{
    public class InputKeybinderDialog : MonoBehaviour
    {
        private static readonly KeyCode[] ForbiddenUnityKeyCodes =
            {
                // will be always captured by the dialog
                KeyCode.Escape,

                // we don't want to allow these to be rebindable as they are default for UI Input
                KeyCode.Return,
                KeyCode.KeypadEnter,

                KeyCode.Print,
                KeyCode.ScrollLock,
                KeyCode.Numlock
            };

        /// <summary>
        /// Every KeyCode whose name starts with neither Joystick nor Mouse and that is not
        /// forbidden, so only keyboard keys can be bound; the handler scans this array in enum
        /// order and takes the first released key.
        /// </summary>
        private static readonly KeyCode[] UnityKeyCodes =
            EnumExtensions.GetValues<KeyCode>()
                .Where(
                    k => !k.ToString().StartsWith("Joystick")
                         && !k.ToString().StartsWith("Mouse")
                         && !ForbiddenUnityKeyCodes.Contains(k))
                .ToArray();

        public Text Text;

        private Dictionary<GameKey, KeyBinding> keyBindings;

        /// <summary>
        /// The other game key that the last press collided with; a second press of a key bound to
        /// that same game key confirms the rebind.
        /// </summary>
        private GameKey? lastPressedAlreadyBoundKey;

        private float timeLoadedSeconds;

        public event Action<KeyCode> KeyBound;

        public GameKey GameKey { get; set; }

        public static void Show(
            GameKey key,
            Action<KeyCode> onKeyBound,
            Dictionary<GameKey, KeyBinding> setKeyBindings)
        {
            var dialog = Instantiate(SceneSingleton<ControlsPrefabs>.Instance.InputKeybinderDialog);

            dialog.GameKey = key;
            dialog.KeyBound += onKeyBound;

            // The bindings must be set before the handler runs, since it iterates keyBindings;
            // here they are set before Start hooks the handler.
            dialog.SetKeyBindings(setKeyBindings);
        }

        public void OnDestroy()
        {
            GameInput.Instance.ReleaseInput(this);
            ClientThreading.Current.OnUpdate -= this.ThreadHelperUpdateHandler;
        }

        public void SetKeyBindings(Dictionary<GameKey, KeyBinding> setKeyBindings)
        {
            this.keyBindings = setKeyBindings;
        }

        private void Close()
        {
            Destroy(this.gameObject);
        }

        private void Start()
        {
            this.timeLoadedSeconds = Time.realtimeSinceStartup;
            ClientThreading.Current.OnUpdate += this.ThreadHelperUpdateHandler;

            GameInput.Instance.CaptureInput(this);

            var button = this.GetComponentInChildren<Selectable>();
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(button.gameObject);
        }

        private void ThreadHelperUpdateHandler()
        {
            // Uses real time, so the delay also holds while the game's time scale is zero.
            if (Time.realtimeSinceStartup - this.timeLoadedSeconds < 0.1f)
            {
                // ignore input at a frame where the dialog was created
                return;
            }

            if (UnityEngine.Input.GetKeyUp(KeyCode.Escape))
            {
                this.Close();
                return;
            }

            KeyCode? pressedKeyCode = null;
            foreach (var key in UnityKeyCodes)
            {
                if (UnityEngine.Input.GetKeyUp(key))
                {
                    pressedKeyCode = key;
                    break;
                }
            }

            if (!pressedKeyCode.HasValue)
            {
                return;
            }

            var code = pressedKeyCode.Value;

            foreach (var kv in this.keyBindings)
            {
                var keyBinding = kv.Value;

                var isBound = keyBinding.Key == code || keyBinding.AltKey == code;
                if (!isBound)
                {
                    continue;
                }

                // Example: while Right is being edited, the first release of a key already bound
                // to Left only shows the "already bound" message and remembers Left. A second
                // release of that key breaks out of the loop, so the key is reported through
                // KeyBound and the dialog closes.
                if (kv.Key != this.GameKey)
                {
                    if (this.lastPressedAlreadyBoundKey == kv.Key)
                    {
                        break;
                    }

                    this.lastPressedAlreadyBoundKey = kv.Key;

                    this.Text.text = Localizer.Format(
                        UILocalizationKeys.ControlsMenu_KeyAlreadyBound,
                        kv.Key.GetLocalized());

                    return;
                }

                // The key is already bound to the game key being edited, so the dialog closes
                // without raising KeyBound.
                this.Close();
                return;
            }

            // Copies the event to a local before the null check, the usual pattern for raising a
            // C# event.
            var keyBoundHandler = this.KeyBound;
            if (keyBoundHandler != null)
            {
                keyBoundHandler(code);
            }

            this.Close();
        }
    }
}
