/*
 * Keeps a menu button usable only while the Rewired player "Player0" has at least one joystick.
 * OnEnable sets the starting state and subscribes to the controller connect and disconnect events,
 * and OnDisable unsubscribes. "Usable" means interactable with the MenuItem style; otherwise the
 * button is not interactable and uses MenuItemInactive.
 */
using Assets.BelnoFen.Scripts.UI.Controls;
using Rewired;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.BelnoFen.Scripts.UI.Options
{
    public class MenuGamepadObserver : MonoBehaviour
    {
        private AtomicText atomicText;

        private void DisableMenu(ControllerStatusChangedEventArgs controllerStatusChangedEventArgs)
        {
            // A disconnect leaves the button active while another joystick is still attached, for
            // example when one of two pads is unplugged.
            if (ReInput.players.GetPlayer("Player0").controllers.joystickCount > 0)
            {
                return;
            }

            atomicText.StyleId = AtomicTextStyleId.MenuItemInactive;
            GetComponent<Button>().interactable = false;
        }

        private void EnableMenu(ControllerStatusChangedEventArgs controllerStatusChangedEventArgs)
        {
            // Any connection re-enables the button, without checking which controller or player it
            // belongs to.
            GetComponent<Button>().interactable = true;
            atomicText.StyleId = AtomicTextStyleId.MenuItem;
        }

        private void OnDisable()
        {
            ReInput.ControllerConnectedEvent -= EnableMenu;
            ReInput.ControllerDisconnectedEvent -= DisableMenu;
        }

        private void OnEnable()
        {
            ReInput.ControllerConnectedEvent += EnableMenu;
            ReInput.ControllerDisconnectedEvent += DisableMenu;

            atomicText = GetComponentInChildren<AtomicText>();

            var player = ReInput.players.GetPlayer("Player0");
            if (player.controllers.joystickCount > 0)
            {
                GetComponent<Button>().interactable = true;
                atomicText.StyleId = AtomicTextStyleId.MenuItem;
            }
            else
            {
                atomicText.StyleId = AtomicTextStyleId.MenuItemInactive;
                GetComponent<Button>().interactable = false;
            }
        }
    }
}
