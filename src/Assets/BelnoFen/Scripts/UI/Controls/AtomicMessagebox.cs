/*
 * Shows a modal message box with up to two buttons and closes it on request. ShowMessage clones
 * the prefab held by ControlsPrefabs, fills it through property setters that also change the
 * button objects, and then moves focus to one button. Closing destroys the game object, but only
 * after InputDelay seconds have passed since Start recorded the show time. Both Execute methods
 * check that same delay before running their action. Update sends the Jump_C and Start keys to the
 * negative action when one is set, otherwise to the positive one, and sends held Up and Down keys
 * to the scrollbar.
 */
using System;
using Assets.BelnoFen.GameEngine.Common.Unity.MonoBehaviours;
using Assets.BelnoFen.Scripts.Input;
using Assets.BelnoFen.Scripts.UI.Localization;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.BelnoFen.Scripts.UI.Controls
{
    public class AtomicMessagebox : MonoBehaviour
    {
        public AtomicScrollbar AtomicScrollbar;

        public Scrollbar ControlScrollbar;

        public ScrollRect ControlScrollRect;

        public Button NegativeButtonControl;

        public Button PositiveButtonControl;

        public Text TextControl;

        private float inputDelay;

        private Action negativeButtonAction;

        private string negativeButtonCustomText;

        private string positiveButtonCustomText;

        /// <summary>
        /// Holds Time.time from Start. It stays 0 until Start runs, and CanBeClosed measures the
        /// delay from it.
        /// </summary>
        private float showedTime;

        public float InputDelay
        {
            get { return this.inputDelay; }

            set { this.inputDelay = value; }
        }

        public bool IsFocusOnPositiveButton { get; set; }

        public Action NegativeButtonAction
        {
            get { return this.negativeButtonAction; }

            set
            {
                this.negativeButtonAction = value;
                // A null action hides the negative button, which is how a one-button box is made.
                // BringToFront then falls back to the positive button for focus unless it is told
                // otherwise.
                this.NegativeButtonControl.gameObject.SetActive(value != null);
            }
        }

        public string NegativeButtonCustomText
        {
            get { return this.negativeButtonCustomText; }

            set
            {
                this.negativeButtonCustomText = value;
                // Null keeps the localized label. A non-null value disables the child
                // AtomicLocalizeText and writes straight into the child Text. Setting null again
                // later does not turn localization back on.
                if (this.negativeButtonCustomText != null)
                {
                    this.NegativeButtonControl.GetComponentInChildren<AtomicLocalizeText>()
                        .enabled = false;
                    this.NegativeButtonControl.GetComponentInChildren<Text>().text = this.negativeButtonCustomText;
                }
            }
        }

        public Action PositiveButtonAction { get; set; }

        public string PositiveButtonCustomText
        {
            get { return this.positiveButtonCustomText; }

            set
            {
                this.positiveButtonCustomText = value;
                if (this.positiveButtonCustomText != null)
                {
                    this.PositiveButtonControl.GetComponentInChildren<AtomicLocalizeText>()
                        .enabled = false;
                    this.PositiveButtonControl.GetComponentInChildren<Text>().text = this.positiveButtonCustomText;
                }
            }
        }

        public string Text
        {
            get { return this.TextControl.text; }

            set { this.TextControl.text = value; }
        }

        public static AtomicMessagebox ShowMessage(
            string text,
            Action positiveButtonAction = null,
            Action negativeButtonAction = null,
            string positiveButtonCustomText = null,
            string negativeButtonCustomText = null,
            bool isFocusOnPositiveButton = true)
        {
            // Instantiate on a prefab typed as AtomicMessagebox returns the component on the
            // clone. The setters below therefore run before the clone's Start.
            var messageBox =
                Instantiate(SceneSingleton<ControlsPrefabs>.Instance.MessageboxPrefab);
            messageBox.Text = text;
            messageBox.PositiveButtonAction = positiveButtonAction;
            messageBox.NegativeButtonAction = negativeButtonAction;
            messageBox.PositiveButtonCustomText = positiveButtonCustomText;
            messageBox.NegativeButtonCustomText = negativeButtonCustomText;
            messageBox.IsFocusOnPositiveButton = isFocusOnPositiveButton;

            // Runs after every setter, so the negative button's active state and
            // IsFocusOnPositiveButton are both final when focus is chosen.
            messageBox.BringToFront();

            return messageBox;
        }

        public void Close()
        {
            // During the input delay the call is ignored and the box stays open.
            if (!this.CanBeClosed())
            {
                return;
            }

            Destroy(this.gameObject);
        }

        public void DisableScrolling()
        {
            this.ControlScrollbar.gameObject.SetActive(false);
            this.ControlScrollRect.enabled = false;
            var rectTransform = this.TextControl.rectTransform;
            rectTransform.pivot = new Vector2(0.5f, 0.5f);
            rectTransform.anchorMin = new Vector2(0f, 0.5f);
            rectTransform.anchorMax = new Vector2(1f, 0.5f);
            rectTransform.anchoredPosition = Vector2.zero;
        }

        public void ExecuteNegativeAction()
        {
            // The action runs before Close destroys the object. While the delay is active, neither
            // the action nor the close happens.
            if (this.negativeButtonAction != null && this.CanBeClosed())
            {
                this.negativeButtonAction();
            }

            this.Close();
        }

        public void ExecutePositiveAction()
        {
            if (this.PositiveButtonAction != null && this.CanBeClosed())
            {
                this.PositiveButtonAction();
            }

            this.Close();
        }

        private void BringToFront()
        {
            // Focus goes to the negative button when the positive one is inactive or when focus on
            // the positive button was not requested.
            if (this.PositiveButtonControl.isActiveAndEnabled
                && this.IsFocusOnPositiveButton)
            {
                FocusManager.Focus(this.PositiveButtonControl);
            }
            else
            {
                FocusManager.Focus(this.NegativeButtonControl);
            }
        }

        private bool CanBeClosed()
        {
            // Example: with InputDelay 0.5 and Start at time 10.0, this returns false at 10.3 and
            // true from 10.5 on. With the default delay of 0 it is true at once.
            return Time.time - this.showedTime >= this.inputDelay;
        }

        private void Start()
        {
            this.showedTime = Time.time;
        }

        private void Update()
        {
            // The negative action wins when it exists, so in a two-button box these keys act like
            // the negative button.
            if (GameInput.IsGameKeyDown(Enums.GameKey.Jump_C, true)
                || GameInput.IsGameKeyDown(Enums.GameKey.Start, true))
            {
                if (this.negativeButtonAction != null)
                {
                    this.ExecuteNegativeAction();
                    return;
                }

                this.ExecutePositiveAction();
                return;
            }

            // Up is checked before Down, so holding both scrolls up only. The AtomicScrollbar
            // throttle limits the scroll pace.
            if (GameInput.IsGameKeyHold(Enums.GameKey.Up))
            {
                this.AtomicScrollbar.ScrollUp();
                return;
            }

            if (GameInput.IsGameKeyHold(Enums.GameKey.Down))
            {
                this.AtomicScrollbar.ScrollDown();
                return;
            }
        }
    }
}
