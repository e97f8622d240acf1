/*
 * Options screen hub whose public methods open the gamepad menu, the input settings menu or the
 * LanguageSelection scene, or hide the language selector object.
 */
using Assets.BelnoFen.GameEngine.Common.Unity.Audio;
using Assets.BelnoFen.Scripts.Audio;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.UI.Options
{
    public class OptionsMenu : MonoBehaviour
    {
        public GameObject LanguageSelector;

        public void HideLanguageSelector()
        {
            LanguageSelector.SetActive(false);
        }


        public void ShowGamepadRemapperScene()
        {
            GamepadMenu.ShowMenu();
        }

        public void ShowInputSettingsMenu()
        {
            InputSettingsMenu.ShowMenu();
        }

        public void ShowLanguageSelectionMenu()
        {
            SceneManager.LoadScene("LanguageSelection");
        }

        private void Start()
        {
            // Sets the music multiplier to full, the value UnpauseGame uses, in place of the 0.33
            // that PauseGame sets.
            BaseMusicManager<DinocideMusicManager>.Instance.VolumeMultiplier = 1.0f;
        }
    }
}
