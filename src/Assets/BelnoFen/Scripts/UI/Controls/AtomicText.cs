/*
 * Applies a text style from AtomicTextStylesManager to the Text and Shadow on the same object,
 * using the active or inactive variant depending on focus. Start caches both components and marks
 * the control as started, and Refresh does nothing before that. Changing IsFocused refreshes
 * immediately. Update refreshes whenever StyleId differs from the last style applied successfully,
 * which also works in edit mode.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.BelnoFen.Scripts.UI.Controls
{
    [ExecuteInEditMode]
    [RequireComponent(typeof(Text))]
    [RequireComponent(typeof(Shadow))]
    public class AtomicText : MonoBehaviour, IAtomicFocusableControl
    {
        public AtomicTextStyleId StyleId;

        private static readonly Vector2 DefaultShadowDistance = new Vector2(1f, -1f);

        private bool isFocused;

        private bool isStarted;

        /// <summary>
        /// Set only when a refresh succeeds, so a failing style is retried, and logged, every
        /// frame.
        /// </summary>
        private AtomicTextStyleId lastStyleId;

        private Shadow shadow;

        private Text text;

        public bool IsFocused
        {
            get { return this.isFocused; }

            set
            {
                if (this.IsFocused == value)
                {
                    return;
                }

                this.isFocused = value;
                this.Refresh();
            }
        }

        public void Refresh()
        {
            // The text and shadow fields are null until Start.
            if (!this.isStarted)
            {
                return;
            }

            try
            {
                // Unknown ids make the dictionary lookup throw; the catch below logs it.
                var style = AtomicTextStylesManager.GetStyleSet(this.StyleId);
                var currentStyle = style.GetCurrentStyle(this.IsFocused);

                var font = currentStyle.GetFont();
                this.text.color = currentStyle.TextColor;
                this.text.font = font.Font;
                // Font size comes from the style set and is the same for both focus variants.
                this.text.fontSize = style.FontSize;
                this.text.fontStyle = font.FontStyle;
                this.shadow.effectColor = currentStyle.ShadowColor;
                this.lastStyleId = this.StyleId;
            }
            catch (Exception ex)
            {
                Debug.LogError(
                    $"Problem with {nameof(AtomicText)} \"{this.text.text}\"{Environment.NewLine}{ex}",
                    this);
            }
        }

        private void OnEnable()
        {
        }

        private void Start()
        {
            this.text = this.GetComponent<Text>();
            this.shadow = this.GetComponent<Shadow>();
            // Overwrites any shadow distance set in the inspector each time Start runs.
            this.shadow.effectDistance = DefaultShadowDistance;
            this.isStarted = true;
            this.Refresh();
        }

        private void Update()
        {
            if (this.lastStyleId == this.StyleId)
            {
                return;
            }

            this.Refresh();
        }
    }
}
