/*
 * A scene singleton that closes on Cancel or on the Jump_C key; while one exists,
 * MenuActionsController leaves back-key handling alone. ShowMenu instantiates the gamepad rebinder
 * prefab from ControlsPrefabs rather than this component.
 */
using Assets.BelnoFen.GameEngine.Common.Unity.MonoBehaviours;
using Assets.BelnoFen.Scripts.Input;
using Assets.BelnoFen.Scripts.UI.GamepadRemapMenu;
using Assets.BelnoFen.Scripts.Enums;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.UI.Options
{
    public class GamepadMenu : SceneSingleton<GamepadMenu>
    {
        public static GamepadRebinder ShowMenu()
        {
            return Instantiate(SceneSingleton<ControlsPrefabs>.Instance.GamepadRebinder);
        }

        public void OnCancel()
        {
            this.Close();
        }

        private void Close()
        {
            Destroy(this.gameObject);
        }

        private void Update()
        {
            if (GameInput.IsGameKeyDown(GameKey.Jump_C, true))
            {
                this.Close();
            }
        }
    }
}
