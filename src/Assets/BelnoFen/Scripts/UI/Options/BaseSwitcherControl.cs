/*
 * Lets a focused menu control cycle through the values of an enum with the Left and Right keys,
 * wrapping at both ends. The constructor reads the smallest and largest integer values of the
 * enum. Start loads the initial value from the subclass, and each change maps the integer back to
 * a TEnum and calls OnValueUpdated so the subclass can show and apply it.
 */
using System;
using System.Linq;

using Assets.BelnoFen.GameEngine.Common.Extensions;
using Assets.BelnoFen.GameEngine.Common.Unity.Audio;
using Assets.BelnoFen.Scripts.Enums;
using Assets.BelnoFen.Scripts.Enums.Sounds;
using Assets.BelnoFen.Scripts.Input;
using Assets.BelnoFen.Scripts.UI.Controls;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.BelnoFen.Scripts.UI.Options
{
    public abstract class BaseSwitcherControl<TEnum> : BaseAtomicMenuControl
        where TEnum : struct
    {
        public Text ValueControl;

        /// <summary>
        /// The integer range of TEnum's values, used as the wrap limits for SelectionIndex.
        /// </summary>
        private readonly int ValueMaximum;

        private readonly int ValueMinimum;

        private int selectionIndex;

        protected BaseSwitcherControl()
        {
            var intValues = EnumExtensions.GetValues<TEnum>().Select(v => Convert.ToInt32(v)).ToList();

            this.ValueMinimum = intValues.Min();
            this.ValueMaximum = intValues.Max();
        }

        public TEnum CurrentValue { get; private set; }

        /// <summary>
        /// Holds the enum's integer value, as set in Start through Convert.ToInt32.
        /// </summary>
        public int SelectionIndex
        {
            get
            {
                return this.selectionIndex;
            }

            set
            {
                if (this.selectionIndex == value)
                {
                    return;
                }

                // select the wrapped value

                if (value < this.ValueMinimum)
                {
                    // With values 0 to 2, stepping left from 0 gives -1, which becomes 2, and
                    // stepping right from 2 gives 3, which becomes 0.
                    value = this.ValueMaximum;
                }

                if (value > this.ValueMaximum)
                {
                    value = this.ValueMinimum;
                }

                // Checked again because wrapping can land on the current value, for example when
                // the enum has a single value.
                if (this.selectionIndex == value)
                {
                    return;
                }

                this.selectionIndex = value;
                this.UpdateCurrentValue();
            }
        }

        protected override void Start()
        {
            base.Start();

            // Sets the field directly, bypassing the setter's early return, so OnValueUpdated
            // still runs at start when the initial value equals the default index.
            this.selectionIndex = Convert.ToInt32(this.GetInitialValue());
            this.UpdateCurrentValue();
        }

        protected virtual void Update()
        {
            if (!this.IsFocused)
            {
                return;
            }

            var isLeft = GameInput.IsGameKeyDown(GameKey.Left, true);
            var isRight = GameInput.IsGameKeyDown(GameKey.Right, true);

            if (isLeft || isRight)
            {
                this.SelectionIndex = this.SelectionIndex + (isRight ? 1 : -1);
                this.UpdateCurrentValue();
                AudioSystem.PlaySound(SoundUI.MenuItemFocused);
            }
        }

        protected void UpdateCurrentValue()
        {
            this.CurrentValue = EnumExtensions.GetValue<TEnum>(this.selectionIndex);
            this.OnValueUpdated();
        }

        protected abstract TEnum GetInitialValue();

        protected abstract void OnValueUpdated();
    }
}
