/*
 * Specializes the generic input handler for GameKey as a lazily created singleton with static
 * shortcuts for querying keys. The static methods call through the instance, casting to the base
 * type so that they reach the base's instance methods rather than the static members here that
 * hide them. SetupDefaultKeyBinding gives each game key two keyboard keys, and GameSetting.Input
 * serves as the base's configuration key.
 */
using System.Collections.Generic;
using Assets.BelnoFen.GameEngine.Common.GenericInput;
using Assets.BelnoFen.Scripts.Enums;
using Assets.BelnoFen.Scripts.Enums.Config;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Input
{
    public class GameInput : BaseGameInput<GameKey>
    {
        private static GameInput instance;

        public static GameInput Instance
        {
            // Created on first access; GameInputUpdater loads and updates this same instance.
            get { return instance ?? (instance = new GameInput()); }
        }

        public override IEqualityComparer<GameKey> KeyComparer
        {
            get { return EqualityComparer<GameKey>.Default; }
        }

        protected override object ConfigKey
        {
            get { return GameSetting.Input; }
        }

        public static bool IsGameKeyDown(GameKey key, bool release = false)
        {
            var input = Instance;
            // The cast reaches the base instance method rather than this static one.
            if (!((BaseGameInput<GameKey>)input).IsGameKeyDown(key))
            {
                return false;
            }

            // With release set, the key's down state is released through the base, and only after
            // a true result; a false result releases nothing.
            if (release)
            {
                input.ReleaseKeyDown(key);
            }

            return true;
        }

        public static new bool IsGameKeyHold(GameKey key)
        {
            return ((BaseGameInput<GameKey>)Instance).IsGameKeyHold(key);
        }

        public static new bool IsGameKeyUp(GameKey key)
        {
            return ((BaseGameInput<GameKey>)Instance).IsGameKeyUp(key);
        }

        public static new void ReleaseGameKeyDown(GameKey key)
        {
            Instance.ReleaseKeyDown(key);
        }

        protected override void SetupDefaultKeyBinding()
        {
            // Each binding pairs an arrow or action key with a letter key; for example, Left is
            // LeftArrow or A.
            this.DefaultBindingGameKeyToUnityKey[GameKey.Left] = new KeyBinding(KeyCode.LeftArrow, KeyCode.A);
            this.DefaultBindingGameKeyToUnityKey[GameKey.Right] = new KeyBinding(KeyCode.RightArrow, KeyCode.D);
            this.DefaultBindingGameKeyToUnityKey[GameKey.Up] = new KeyBinding(KeyCode.UpArrow, KeyCode.W);
            this.DefaultBindingGameKeyToUnityKey[GameKey.Down] = new KeyBinding(KeyCode.DownArrow, KeyCode.S);
            this.DefaultBindingGameKeyToUnityKey[GameKey.Ability_A] = new KeyBinding(KeyCode.Z, KeyCode.J);
            this.DefaultBindingGameKeyToUnityKey[GameKey.Attack_B] = new KeyBinding(KeyCode.X, KeyCode.K);
            this.DefaultBindingGameKeyToUnityKey[GameKey.Jump_C] = new KeyBinding(KeyCode.C, KeyCode.Space);

            // the alternative Start key is fixed (the controls menu edits only the first one)
            this.DefaultBindingGameKeyToUnityKey[GameKey.Start] = new KeyBinding(KeyCode.Return, KeyCode.Escape);
            this.DefaultBindingGameKeyToUnityKey[GameKey.Screenshot] = new KeyBinding(KeyCode.F12, KeyCode.Print);
        }

        /// <summary>
        /// Instance wrapper through which the static members reach the base's ReleaseGameKeyDown,
        /// which the static method here hides.
        /// </summary>
        private void ReleaseKeyDown(GameKey key)
        {
            base.ReleaseGameKeyDown(key);
        }
    }
}
