// The game's first scene, the MainMenu scene, built as the Unity player would load it. Set up once: the fonts its
// languages name and the prefabs its menus show (engine assets: registered with Resources), and the Rewired input
// manager's data (player "Player0", an action per game key, the default gamepad map: 0 left stick X, 1 left stick Y,
// buttons 4-7 C, B, A, Start). Built at each load of "MainMenu": Main (a later one drops itself), the text styles
// manager, the event system, the focus manager, the prefabs holder and the canvas (with the save game manager) of menus
// with their controls joined to the controllers' handlers, as the prefabs' buttons are to theirs. "LanguageSelection",
// which the options' language item loads, holds the language menu.
using System;
using System.Linq;
using Assets.BelnoFen.GameEngine.Common.Extensions;
using Assets.BelnoFen.Scripts.Enums;
using Assets.BelnoFen.Scripts.UI;
using Assets.BelnoFen.Scripts.UI.Controls;
using Assets.BelnoFen.Scripts.UI.GamepadRemapMenu;
using Assets.BelnoFen.Scripts.UI.LanguageSelection;
using Assets.BelnoFen.Scripts.UI.Localization;
using Assets.BelnoFen.Scripts.UI.Options;
using Assets.BelnoFen.Scripts.UI.StartGameMenu;
using Rewired;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using SceneManager = UnityEngine.SceneManagement.SceneManager;

namespace Dinocide.Host
{
    /// <summary>
    /// Keeps two pieces of state between calls: BuildPrefabs fills prefabs and slotPrefab once, and
    /// every later scene build reads them, so Load runs BuildPrefabs before it registers any
    /// builder or loads a scene.
    /// </summary>
    public static class FirstScene
    {
        /// <summary>
        /// Each name is registered as "Fonts/" plus the name, with a Font whose name is the same
        /// string, e.g. "Fonts/Dinocide-Mono".
        /// </summary>
        private static readonly string[] FontNames = { "Dinocide-Regular", "Dinocide-Mono" };

        /// <summary>
        /// The order here is the order of the rebinder's MapItems; BuildPrefabs makes one child per
        /// key, named by the key's ToString.
        /// </summary>
        private static readonly GameKey[] GamepadKeys = { GameKey.Up, GameKey.Start, GameKey.Ability_A, GameKey.Attack_B, GameKey.Jump_C };

        /// <summary>
        /// The ControlsPrefabs root built by BuildPrefabs; BuildControls instantiates a copy of it
        /// in each menu scene and leaves this original as the registered asset.
        /// </summary>
        private static ControlsPrefabs prefabs;

        /// <summary>
        /// The save slot template; only the main menu's SlotsListControl gets it, while the end of
        /// BuildPrefabs also registers it as "Prefabs/UI/Slot".
        /// </summary>
        private static SlotControl slotPrefab;

        /// <summary>Sets up what the player holds once, registers the scenes' builders and loads the MainMenu scene.</summary>
        public static void Load()
        {
            foreach (var fontName in FontNames)
            {
                Resources.Register("Fonts/" + fontName, new Font { name = fontName });
            }

            // Player id 0 is the only player added.
            ReInput.players.AddPlayer(0, "Player0");
            // Action ids are the key's enum value plus one, named by the key: a key whose value is
            // 3 becomes action 4, and every element map below adds the same one to reach that
            // action.
            foreach (var gameKey in EnumExtensions.GetValues<GameKey>())
            {
                ReInput.mapping.AddAction((int)gameKey + 1, gameKey.ToString());
            }

            var map = ReInput.mapping.DefaultJoystickMap;
            // Axis 0 drives Left from its negative half and Right from its positive half; axis 1
            // gives Up from its positive half and Down from its negative half, and every map here
            // uses the positive pole.
            map.CreateElementMap((int)GameKey.Left + 1, Pole.Positive, 0, ControllerElementType.Axis, AxisRange.Negative, false);
            map.CreateElementMap((int)GameKey.Right + 1, Pole.Positive, 0, ControllerElementType.Axis, AxisRange.Positive, false);
            map.CreateElementMap((int)GameKey.Up + 1, Pole.Positive, 1, ControllerElementType.Axis, AxisRange.Positive, false);
            map.CreateElementMap((int)GameKey.Down + 1, Pole.Positive, 1, ControllerElementType.Axis, AxisRange.Negative, false);
            // Unlike the axes, each button maps over AxisRange.Full, so one element gives exactly
            // one action.
            map.CreateElementMap((int)GameKey.Jump_C + 1, Pole.Positive, 4, ControllerElementType.Button, AxisRange.Full, false);
            map.CreateElementMap((int)GameKey.Attack_B + 1, Pole.Positive, 5, ControllerElementType.Button, AxisRange.Full, false);
            map.CreateElementMap((int)GameKey.Ability_A + 1, Pole.Positive, 6, ControllerElementType.Button, AxisRange.Full, false);
            map.CreateElementMap((int)GameKey.Start + 1, Pole.Positive, 7, ControllerElementType.Button, AxisRange.Full, false);
            // Initialize comes only after the player, every action and the default map are in
            // place.
            ReInput.Initialize();

            // Prefabs must exist before either builder can run, since both call BuildControls,
            // which instantiates prefabs.
            BuildPrefabs();
            SceneManager.RegisterSceneBuilder(nameof(SceneId.MainMenu), BuildMainMenu);
            // The language scene gets the same shared objects as the main menu but no canvas, then
            // calls LanguageSelectionMenu.ShowMenu.
            SceneManager.RegisterSceneBuilder("LanguageSelection", () =>
                {
                    BuildControls();
                    LanguageSelectionMenu.ShowMenu();
                });
            SceneManager.LoadScene(nameof(SceneId.MainMenu));
        }

        /// <summary>
        /// The canvas stays inactive while its components, panels and fields are set, so no
        /// component on it awakes before MenuObjects and the joined buttons are in place; the last
        /// step activates it.
        /// </summary>
        private static void BuildMainMenu()
        {
            BuildControls();
            new GameObject("Main").AddComponent<Main>();

            var canvas = new GameObject("Canvas");
            canvas.SetActive(false);
            canvas.AddComponent<SaveGameManager>();
            var menu = canvas.AddComponent<MenuActionsController>();
            var options = canvas.AddComponent<OptionsMenu>();
            var extras = canvas.AddComponent<ExtrasMenuController>();
            // The version label hangs directly on the canvas, not on a panel, so it takes no menu
            // row.
            menu.VersionText = Child(canvas.transform, "Version").AddComponent<Text>();

            var mainPanel = Child(canvas.transform, "Main");
            // Each Item takes the next row: in this panel Start Game sits at y 0, Speed Run at
            // -20, Options at -40, Extras at -60 and Quit at -80.
            Item(mainPanel, UILocalizationKeys.MainMenu_Button_StartGame, menu.ShowStartGameMenu);
            Item(mainPanel, UILocalizationKeys.MainMenu_Button_SpeedRunMode, menu.StartSpeedRunMode);
            Item(mainPanel, UILocalizationKeys.MainMenu_Button_Options, menu.ShowOptionsMenu);
            Item(mainPanel, UILocalizationKeys.MainMenu_Button_Extras, menu.ShowExtrasMenu);
            Item(mainPanel, UILocalizationKeys.MainMenu_Button_Quit, menu.QuitGame);

            var optionsPanel = Child(canvas.transform, "Options");
            // Slider items carry no Button, so their click must stay null: Item joins a handler
            // through the item's Button, which these lack.
            Item(optionsPanel, UILocalizationKeys.OptionsMenu_Music_Title, null, typeof(Slider), typeof(MusicVolumeSliderControl));
            Item(optionsPanel, UILocalizationKeys.OptionsMenu_Sound_Title, null, typeof(Slider), typeof(SoundVolumeSliderControl));
            var screenMode = Item(optionsPanel, UILocalizationKeys.OptionsMenu_ScreenMode_Title, null, typeof(Button), typeof(ScreenModeSwitcherControl));
            // The Value text is added after Item made the label, so the switcher's item holds the
            // "Text" child first and "Value" second.
            screenMode.GetComponent<ScreenModeSwitcherControl>().ValueControl = Child(screenMode.transform, "Value").AddComponent<Text>();
            var renderMode = Item(optionsPanel, UILocalizationKeys.OptionsMenu_RenderMode_Title, null, typeof(Button), typeof(RenderModeSwitcherControl));
            renderMode.GetComponent<RenderModeSwitcherControl>().ValueControl = Child(renderMode.transform, "Value").AddComponent<Text>();
            Item(optionsPanel, UILocalizationKeys.OptionsMenu_Controls_Title, options.ShowInputSettingsMenu);
            // This item gets a MenuGamepadObserver beside its Button, and its click joins
            // ShowGamepadRemapperScene.
            Item(optionsPanel, UILocalizationKeys.OptionsMenu_GamepadRebind_Title, options.ShowGamepadRemapperScene, typeof(Button), typeof(MenuGamepadObserver));
            // The language item is kept on OptionsMenu as LanguageSelector and gets a
            // CurrentLanguage child under it.
            options.LanguageSelector = Item(optionsPanel, UILocalizationKeys.OptionsMenu_Language_Title, options.ShowLanguageSelectionMenu);
            Child(options.LanguageSelector.transform, "CurrentLanguage").AddComponent<CurrentLanguageDisplay>();
            Item(optionsPanel, UILocalizationKeys.Button_Return, null); // MenuActionsController joins the options' last button to Return

            var extrasPanel = Child(canvas.transform, "Extras");
            Item(extrasPanel, UILocalizationKeys.ExtrasMenu_Button_Credits, extras.OpenCredits);
            Item(extrasPanel, UILocalizationKeys.ExtrasMenu_Button_DevelopersBlog, extras.OpenDevelopersBlogWebsite);
            Item(extrasPanel, UILocalizationKeys.ExtrasMenu_Button_GameWebsite, extras.OpenGameWebsite);
            Item(extrasPanel, UILocalizationKeys.Button_VoidExpanseWebsite, extras.OpenVoidExpanseWebsite);
            Item(extrasPanel, UILocalizationKeys.Button_Return, menu.Return);

            var startGamePanel = Child(canvas.transform, "StartGame");
            // Slots is the panel's first child, so the Return item added below becomes row 1 at y
            // -20 rather than row 0.
            var slots = Child(startGamePanel.transform, "Slots").AddComponent<SlotsListControl>();
            slots.MenuActionsController = menu;
            slots.SlotControlPrefab = slotPrefab;
            // Three free and three used sprites, named SlotFree0 to SlotFree2 and SlotUsed0 to
            // SlotUsed2; both arrays hold exactly three.
            slots.SlotFreeSprites = Enumerable.Range(0, 3).Select(i => new Sprite { name = "SlotFree" + i }).ToArray();
            slots.SlotUsedSprites = Enumerable.Range(0, 3).Select(i => new Sprite { name = "SlotUsed" + i }).ToArray();
            Item(startGamePanel, UILocalizationKeys.Button_Return, menu.Return);

            // All four panels go to the controller in this order: main, options, extras, start
            // game.
            menu.MenuObjects = new[] { mainPanel, optionsPanel, extrasPanel, startGamePanel };
            canvas.SetActive(true);
        }

        /// <summary>What the menu scenes hold: the text styles, the event system, the focus manager and the prefabs holder.</summary>
        private static void BuildControls()
        {
            // The styles object is built inactive and activated only after both arrays are filled,
            // so its components awake with the style lists already set.
            var stylesObject = new GameObject("AtomicTextStyles");
            stylesObject.SetActive(false);
            var styles = stylesObject.AddComponent<AtomicTextStylesManager>();
            // One font style set per AtomicFontStyleId value and one text style per
            // AtomicTextStyleId value, each text style with font size 16; other fields keep their
            // defaults.
            styles.FontStyles = EnumExtensions.GetValues<AtomicFontStyleId>()
                                    .Select(id => new AtomicFontStyleSet { FontStyleId = id })
                                    .ToArray();
            styles.Styles = EnumExtensions.GetValues<AtomicTextStyleId>()
                                .Select(id => new AtomicTextStyleSet { StyleId = id, FontSize = 16 })
                                .ToArray();
            stylesObject.SetActive(true);

            // The event system and focus manager get their components at creation, through the
            // component types passed to the GameObject constructor.
            new GameObject("EventSystem", typeof(EventSystem), typeof(StandaloneInputModule));
            new GameObject("FocusManager", typeof(FocusManager));
            // Each scene build gets its own copy of the holder; since the registered original was
            // activated in BuildPrefabs, the copy starts active.
            Object.Instantiate(prefabs);
        }

        /// <summary>
        /// Every root here is built inactive by Prefab, filled with children and references, then
        /// registered and activated by the closing loop, in the order of that loop's array.
        /// </summary>
        private static void BuildPrefabs()
        {
            prefabs = Prefab<ControlsPrefabs>("ControlsPrefabs");

            // The message box's children come in this order: Text, Scrollbar, then the Yes row and
            // the No row, which Item places at rows 2 and 3, y -40 and -60.
            var box = prefabs.MessageboxPrefab = Prefab<AtomicMessagebox>("Messagebox");
            box.TextControl = Child(box.transform, "Text").AddComponent<AtomicText>().GetComponent<Text>();
            box.ControlScrollRect = box.gameObject.AddComponent<ScrollRect>();
            box.AtomicScrollbar = Child(box.transform, "Scrollbar").AddComponent<AtomicScrollbar>();
            box.ControlScrollbar = box.AtomicScrollbar.GetComponent<Scrollbar>();
            // Yes and No join the box's own ExecutePositiveAction and ExecuteNegativeAction; the
            // Button is read back from each item for the box's fields.
            box.PositiveButtonControl = Item(box.gameObject, UILocalizationKeys.Button_Yes, box.ExecutePositiveAction).GetComponent<Button>();
            box.NegativeButtonControl = Item(box.gameObject, UILocalizationKeys.Button_No, box.ExecuteNegativeAction).GetComponent<Button>();

            // The flag is not a field of the holder; it reaches the language menu only as
            // FlagControlPrefab, and the closing loop registers it too.
            var flag = Prefab<LanguageFlagControl>("LanguageFlag");
            // The flag root carries its own Button, clicked into the flag's OnClick, rather than
            // an Item row.
            flag.gameObject.AddComponent<Button>().onClick.AddListener(flag.OnClick);
            flag.FocusBorder = Child(flag.transform, "FocusBorder").AddComponent<Image>();
            flag.ImageFlag = Child(flag.transform, "Flag").AddComponent<Image>();
            var languageMenu = prefabs.LanguageSelectionMenuPrefab = Prefab<LanguageSelectionMenu>("LanguageSelectionMenu");
            languageMenu.FlagControlPrefab = flag;
            languageMenu.GridFlags = Child(languageMenu.transform, "GridFlags").transform;

            // Each input entry's two key texts get their own Button: the Key text edits the
            // primary key and KeyAlt the secondary one.
            var entry = Prefab<InputSettingsEntry>("InputSettingsEntry");
            entry.TextTitle = Child(entry.transform, "Title").AddComponent<Text>();
            entry.TextKey = Child(entry.transform, "Key").AddComponent<Text>();
            entry.TextKey.gameObject.AddComponent<Button>().onClick.AddListener(entry.OnEditPrimaryKey);
            entry.TextKeyAlt = Child(entry.transform, "KeyAlt").AddComponent<Text>();
            entry.TextKeyAlt.gameObject.AddComponent<Button>().onClick.AddListener(entry.OnEditSecondaryKey);
            var inputMenu = prefabs.InputSettingsMenu = Prefab<InputSettingsMenu>("InputSettingsMenu");
            inputMenu.InputSettingsEntryPrefab = entry;
            inputMenu.ScrollRect = inputMenu.gameObject.AddComponent<ScrollRect>();
            // Entries is the menu's first child, so Cancel and Save become rows 1 and 2, at y -20
            // and -40.
            inputMenu.ParentForControlsEntries = Child(inputMenu.transform, "Entries").transform;
            inputMenu.ButtonCancel = Item(inputMenu.gameObject, UILocalizationKeys.ControlsMenu_Cancel, inputMenu.OnCancel).GetComponent<Button>();
            inputMenu.ButtonSave = Item(inputMenu.gameObject, UILocalizationKeys.ControlsMenu_Save, inputMenu.OnSave).GetComponent<Button>();

            var dialog = prefabs.InputKeybinderDialog = Prefab<InputKeybinderDialog>("InputKeybinderDialog");
            dialog.Text = Child(dialog.transform, "Text").AddComponent<Text>();
            // The dialog's Cancel row has no handler joined here; Item adds only the Button and
            // its label.
            Item(dialog.gameObject, UILocalizationKeys.Button_Cancel, null);

            var rebinder = prefabs.GamepadRebinder = Prefab<GamepadRebinder>("GamepadRebinder");
            // GamepadMenu is added on the rebinder's root beside GamepadRebinder.
            rebinder.gameObject.AddComponent<GamepadMenu>();
            rebinder.FocusedButton = Item(rebinder.gameObject, UILocalizationKeys.OptionsMenu_GamepadRebind_Rebind, rebinder.OnStartRebinding).GetComponent<Button>();
            rebinder.NoticeText = Child(rebinder.transform, "Notice").AddComponent<Text>();
            // One GamepadMapItem per entry of GamepadKeys, each on a child named after its key
            // with a Button text child; the Rebind row and Notice child come before them.
            rebinder.MapItems = GamepadKeys.Select(
                key =>
                {
                    var item = Child(rebinder.transform, key.ToString()).AddComponent<GamepadMapItem>();
                    item.ActionGameKey = key;
                    item.ItemButtonText = Child(item.transform, "Button").AddComponent<Text>();
                    return item;
                }).ToArray();

            // Icon and Selector come first, so the slot's rows fall at y -40 for Continue, -60 for
            // Delete and -80 for New Game; Continue and New Game both join OnStartGame.
            slotPrefab = Prefab<SlotControl>("Slot");
            slotPrefab.IconControl = Child(slotPrefab.transform, "Icon").AddComponent<Image>();
            slotPrefab.SelectorControl = Child(slotPrefab.transform, "Selector").AddComponent<Image>();
            slotPrefab.ButtonContinueControl = Item(slotPrefab.gameObject, UILocalizationKeys.StartGameMenu_Slot_Button_Continue, slotPrefab.OnStartGame).GetComponent<Button>();
            slotPrefab.ButtonDeleteGameControl = Item(slotPrefab.gameObject, UILocalizationKeys.StartGameMenu_Slot_Button_Delete, slotPrefab.OnDeleteGame).GetComponent<Button>();
            slotPrefab.ButtonNewGameControl = Item(slotPrefab.gameObject, UILocalizationKeys.MainMenu_Button_StartGame, slotPrefab.OnStartGame).GetComponent<Button>();

            // Nine roots are registered under "Prefabs/UI/" plus their GameObject name, such as
            // "Prefabs/UI/Slot", and only then activated.
            foreach (var prefab in new Component[] { prefabs, box, flag, languageMenu, entry, inputMenu, dialog, rebinder, slotPrefab })
            {
                Resources.Register("Prefabs/UI/" + prefab.name, prefab.gameObject);
                prefab.gameObject.SetActive(true);
            }
        }

        /// <summary>A prefab's root, inactive until it is registered as an asset so that it never awakes.</summary>
        private static T Prefab<T>(string name)
            where T : Component
        {
            var root = new GameObject(name);
            root.SetActive(false);
            return root.AddComponent<T>();
        }

        /// <summary>
        /// The child is appended as the last child and keeps a zero local position because world
        /// position is not kept, so Item can place it by its index alone.
        /// </summary>
        private static GameObject Child(Transform parent, string name)
        {
            var child = new GameObject(name);
            child.transform.SetParent(parent, false);
            return child;
        }

        /// <summary>A menu item in the next row of its panel: a button (or the given controls) with its label in the game's
        /// atomic localized text, and its click joined to the handler.</summary>
        private static GameObject Item(GameObject panel, UILocalizationKeys key, UnityAction click, params Type[] controls)
        {
            var item = Child(panel.transform, key.ToString());
            // The row is the new child's index: it was just appended, so childCount minus one; the
            // first item sits at y 0 and the fifth at -80, and any other children of the panel
            // count as rows too.
            item.transform.localPosition = new Vector3(0f, -20f * (panel.transform.childCount - 1));
            // With no control types given, the item gets a single Button.
            foreach (var control in controls.Length > 0 ? controls : new[] { typeof(Button) })
            {
                item.AddComponent(control);
            }

            // Every item's label is a Text child carrying AtomicText and AtomicLocalizeText, keyed
            // by the item's localization key.
            Child(item.transform, "Text").AddComponent<AtomicText>().gameObject.AddComponent<AtomicLocalizeText>().Key = key;
            // A null click leaves the Button unjoined; a given click needs a Button among the
            // controls, as GetComponent<Button> looks it up.
            if (click != null)
            {
                item.GetComponent<Button>().onClick.AddListener(click);
            }

            return item;
        }
    }
}
