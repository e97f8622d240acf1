/*
 * Scene singleton whose fields hold prefab references assigned in the inspector. Other code
 * instantiates from it; for example, AtomicMessagebox.ShowMessage clones MessageboxPrefab.
 */
using Assets.BelnoFen.GameEngine.Common.Unity.MonoBehaviours;
using Assets.BelnoFen.Scripts.Helpers;
using Assets.BelnoFen.Scripts.Speedrun;
using Assets.BelnoFen.Scripts.UI.Controls;
using Assets.BelnoFen.Scripts.UI.GamepadRemapMenu;
using Assets.BelnoFen.Scripts.UI.LanguageSelection;
using Assets.BelnoFen.Scripts.UI.Options;

namespace Assets.BelnoFen.Scripts.UI
{
    public class ControlsPrefabs : SceneSingleton<ControlsPrefabs>
    {
        /// <summary>
        /// Same component type as MessageboxPrefab, but a separate prefab reference.
        /// </summary>
        public AtomicMessagebox FeaturesboxPrefab;

        public GamepadRebinder GamepadRebinder;

        public InGameMenu InGameMenuPrefab;

        public InputKeybinderDialog InputKeybinderDialog;

        public InputSettingsMenu InputSettingsMenu;

        public LanguageSelectionMenu LanguageSelectionMenuPrefab;

        public AtomicMessagebox MessageboxPrefab;

        public ScreenshotCapturedMessage ScreenshotCapturedMessagePrefab;

        
        public SpeedrunFinalScreen SpeedrunFinalScreenPrefab;

        
        public WorldMapMenu WorldMapMenu;
    }
}
