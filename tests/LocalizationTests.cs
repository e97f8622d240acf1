/*
 * Checks localization end to end: key lookup, formatting with anonymous-object and dictionary
 * arguments, the result and log line for a missing key, the first-start language menu and its flag
 * navigation, base-language fallback, the localization file parser, and variable substitution in
 * XML read from a zipped pack. Most tests boot the game once through GameBoot.EnsureBooted and
 * advance it with GameBoot.RunFrames. The chosen language is written to the saved settings, so
 * every test that changes it switches back to en_us in a finally block; otherwise later tests
 * would read other texts. Only the parser test runs without booting.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml.Linq;
using Assets.BelnoFen.GameEngine.Common.Localization;
using Assets.BelnoFen.GameEngine.Common.Localization.Entries;
using Assets.BelnoFen.GameEngine.Common.VirtualFileSystem;
using Assets.BelnoFen.GameEngine.Common.Xml;
using Assets.BelnoFen.Scripts;
using Assets.BelnoFen.Scripts.Enums;
using Assets.BelnoFen.Scripts.Enums.Config;
using Assets.BelnoFen.Scripts.Helpers;
using Assets.BelnoFen.Scripts.UI;
using Assets.BelnoFen.Scripts.UI.LanguageSelection;
using Assets.BelnoFen.Scripts.UI.Localization;
using Assets.BelnoFen.Scripts.Utilities;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static Dinocide.Tests.SceneParts;
using Object = UnityEngine.Object;
using UnitySceneManager = UnityEngine.SceneManagement.SceneManager;

namespace Dinocide.Tests
{
    public class LocalizationTests
    {
        [Fact]
        public void LocalizedTextShowsItsKeyInTheCurrentLanguageWithArgumentsAndAMissingKeyIsReported()
        {
            GameBoot.EnsureBooted();
            // The builder is registered under a scene name and then loaded by that name, so the
            // scene holds only this one localized text object.
            UnitySceneManager.RegisterSceneBuilder("LocalizedTextScene", () => LocalizedText("Title", UILocalizationKeys.OptionsMenu_Title));
            UnitySceneManager.LoadScene("LocalizedTextScene");
            // Two frames let the new scene's components start before their text is read.
            GameBoot.RunFrames(2);

            Assert.Equal("Options", GameObject.Find("Title").GetComponent<Text>().text);
            Assert.Equal("This key is already bound to Jump (C)",
                         Localizer.Format(UILocalizationKeys.ControlsMenu_KeyAlreadyBound, new { key = Localizer.Get(UILocalizationKeys.GameKey_Jump_C) }));
            Assert.Equal("Screen mode: windowed. Render mode: smooth. Change them in the options.",
                         Localizer.Format(UILocalizationKeys.ScreenModeNotice_Text,
                                          new Dictionary<string, string> { { "ScreenMode", "windowed" }, { "RenderMode", "smooth" } }));

            // A missing key does not throw: the lookup returns the key with the UNLOCALIZED__
            // prefix, and the next line waits for the matching log entry.
            Assert.Equal("UNLOCALIZED__ui.NoSuchKey", Global.Localization.Get("ui.NoSuchKey"));
            Assert.Contains("No localization text for \"ui.NoSuchKey\" available", GameBoot.WaitForLog("ui.NoSuchKey"));
            LeaveScene();
        }

        [Fact]
        public void FirstStartAsksForTheLanguageWithTheCurrentOneFocusedAndTheChosenOneIsSavedAndShown()
        {
            GameBoot.EnsureBooted();
            GameInitializer.IsRequiresLanguageSelection = true; // as the boot sets it when no language is saved
            // The finally block restores the main menu and English even when an assertion fails.
            try
            {
                UnitySceneManager.LoadScene("MainMenu");
                GameBoot.RunFrames(3);
                var menu = LanguageSelectionMenu.Instance;
                Assert.NotNull(menu);
                var flags = menu.GridFlags.GetComponentsInChildren<LanguageFlagControl>();
                // Flags are listed in this order, and the first one is focused because en_us is
                // the current language.
                Assert.Equal(new[] { "en_us", "ru_ru" }, flags.Select(f => f.LanguageId));
                Assert.Same(flags[0].gameObject, EventSystem.current.currentSelectedGameObject);
                Assert.Equal("Start game", StartGameText());

                // focusing the flag tries the language out, without saving it
                EventSystem.current.SetSelectedGameObject(flags[1].gameObject);
                GameBoot.RunFrames(2);
                // Only the current language changes; the next line shows the settings file still
                // holds en_us.
                Assert.Equal("ru_ru", Global.Localization.CurrentLanguage);
                Assert.Equal("en_us", SavedLanguage(GameBoot.DynamicDataPath));

                flags[1].GetComponent<Button>().onClick.Invoke();
                // Confirming closes the menu over real frames, so the test waits for the instance
                // to go away before checking what was saved.
                RunRealFramesUntil(() => LanguageSelectionMenu.Instance == null);
                GameBoot.RunFrames(2);
                Assert.Equal("ru_ru", SavedLanguage(GameBoot.DynamicDataPath));
                Assert.Equal("MainMenu", Application.loadedLevelName);
                Assert.Null(LanguageSelectionMenu.Instance);
                Assert.Equal("Начать игру", StartGameText());
                Object.FindObjectOfType<MenuActionsController>().ShowOptionsMenu();
                GameBoot.RunFrames(1);
                // The options menu shows the current language's name as the Russian text expects.
                Assert.Equal("РУССКИЙ", GameObject.Find("CurrentLanguage").GetComponent<Text>().text);

                // the options' language item opens the language menu in its own scene, with the current language focused
                GameObject.Find("OptionsMenu_Language_Title").GetComponent<Button>().onClick.Invoke();
                WaitForScene("LanguageSelection");
                GameBoot.RunFrames(1);
                // Child 1 is the ru_ru flag, which is now the current language.
                Assert.Same(LanguageSelectionMenu.Instance.GridFlags.GetChild(1).gameObject, EventSystem.current.currentSelectedGameObject);
            }
            finally
            {
                LeaveScene();
                // LeaveScene runs first so the switch back happens with the main menu loaded.
                SwitchLanguage("en_us");
            }
        }

        [Fact]
        public void LanguageMenuOverAPlaceholderFlagLinksItsOwnFlagsToEachOther()
        {
            GameBoot.EnsureBooted();
            LeaveScene();
            // The menu is opened directly, outside the first-start path, and one extra flag is
            // added from its own prefab, which makes two buttons.
            var menu = LanguageSelectionMenu.ShowMenu();
            Object.Instantiate(menu.FlagControlPrefab).transform.SetParent(menu.GridFlags, false);
            GameBoot.RunFrames(1);

            var flags = menu.GridFlags.GetComponentsInChildren<Button>();
            Assert.Equal(2, flags.Length);
            // With two flags, navigation wraps: left from the first goes to the second, and right
            // from the second goes back to the first.
            Assert.Same(flags[1], flags[0].navigation.selectOnLeft);
            Assert.Same(flags[0], flags[1].navigation.selectOnRight);
            LeaveScene();
        }

        [Fact]
        public void BaseLanguageFillsTheKeysALanguageLacksAndAnUnknownSavedLanguageFallsBackAndIsSaved()
        {
            GameBoot.EnsureBooted();
            LeaveScene();
            try
            {
                SwitchLanguage("ru_ru");
                Assert.Equal("Настройки", Localizer.Get(UILocalizationKeys.OptionsMenu_Title));
                // The website value is expected to be the same in ru_ru as in the base language.
                Assert.Equal("https://belnofen.com/dinocide", Localizer.Get(UILocalizationKeys.Url_GameWebsite));

                SwitchLanguage("xx_yy");
                // An unknown saved language falls back to en_us, and the next line shows that the
                // fallback is written back to Settings.xml.
                Assert.Equal("en_us", Global.Localization.CurrentLanguage);
                Assert.Equal("en_us", SavedLanguage(GameBoot.DynamicDataPath));
                Assert.Equal("Options", Localizer.Get(UILocalizationKeys.OptionsMenu_Title));
            }
            finally
            {
                SwitchLanguage("en_us");
            }
        }

        [Fact]
        public void LocalizationFileParserReadsCommentsEscapesAndTextCollectionsAndRejectsADuplicateKeyWithItsLine()
        {
            // The input mixes \r\n and \n line endings, two comment styles, escaped newline and
            // quote in A, a quoted list in B continued on an indented line after a comma, and C
            // with no space after its colon.
            var entries = LocalizationFileParser.Parse("# comment\r\n// other comment\nA: Two\\nlines \\\"quoted\\\"\nB: \"one\",\n  \"two\"\nC:last");

            // Looking up "a" for a key written as "A" shows that key lookup ignores case.
            Assert.Equal("Two\nlines \"quoted\"", entries["a"].Text);
            Assert.Equal(new[] { "one", "two" }, ((LocalizationTextCollectionEntry)entries["B"]).TextEntries);
            Assert.Equal("last", entries["C"].Text);
            // A list ending in a # comment still ends at its line, so M parses as a plain entry.
            var listed = LocalizationFileParser.Parse("L: \"one\", \"two\" # the list\nM: next");
            Assert.Equal(new[] { "one", "two" }, ((LocalizationTextCollectionEntry)listed["L"]).TextEntries);
            Assert.Equal("next", listed["M"].Text);
            const string Quoted = "Say \"hi\"";
            // Escaping for saving and parsing again gives back the original quoted text.
            Assert.Equal(Quoted, LocalizationFileParser.Parse("Q: " + LocalizationFileParser.EscapeValueForSaving(Quoted))["Q"].Text);
            var error = Assert.Throws<Exception>(() => LocalizationFileParser.Parse("A: one\nB: two\nA: three\n"));
            Assert.Contains("Key \"A\" is already defined [line: 3;", error.Message);
        }

        [Fact]
        public void XmlLocalizationReplacesAVariableInEveryElementThatUsesIt()
        {
            GameBoot.EnsureBooted();
            // A Guid in the name keeps the folder and archive unique, so runs do not collide.
            var pack = Path.Combine(Path.GetTempPath(), "dinocide-xmlloc-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(pack, "data", "other"));
            File.WriteAllText(Path.Combine(pack, "data", "other", "items.xml"), "<items><item><name>$STONE</name></item><item><name>$STONE</name></item></items>");
            // The variables file sits next to the XML with the en_us suffix, and $STONE in both
            // name elements must be replaced.
            File.WriteAllText(Path.Combine(pack, "data", "other", "items.en_us.txt"), "$STONE: Stone");
            ZipFile.CreateFromDirectory(pack, pack + ".cpk");
            // The using block disposes the provider before the archive is deleted below.
            using (var fileSystem = new VirtualFileSystemProvider(pack + ".cpk", new string[0]))
            {
                var xmls = new XmlFilesProvider(fileSystem);
                XmlLocalizationUtility.LocalizeXmls(Global.Localization.CurrentLanguageXmlDefinition, fileSystem, xmls, new string[0], out _);
                // Both name elements are checked, so the variable is replaced at every use and not
                // only the first.
                Assert.Equal(new[] { "Stone", "Stone" }, xmls.GetAllFiles().Single().XDocument.Descendants("name").Select(n => n.Value));
            }

            Directory.Delete(pack, true);
            File.Delete(pack + ".cpk");
        }

        /// <summary>
        /// The language is set and saved before the core mod reloads; after the reload, the current
        /// language follows the saved setting.
        /// </summary>
        private static void SwitchLanguage(string language)
        {
            Global.Config.SetSetting(MiscSetting.Language, language);
            Global.Config.SaveSettings();
            VirtualFileSystemHelper.LoadOnlyCoreMod(out _);
        }

        private static string SavedLanguage(string dataPath)
        {
            // Single throws unless Settings.xml holds exactly one language element.
            return XDocument.Load(Path.Combine(dataPath, "Settings.xml")).Descendants("language").Single().Value;
        }

        /// <summary>Leaves the scene for the main menu, which holds the text styles the languages' fonts go to.</summary>
        private static void LeaveScene()
        {
            UnitySceneManager.LoadScene("MainMenu");
            GameBoot.RunFrames(1);
        }

        private static string StartGameText()
        {
            // Reads the start button's label so tests can tell which language the main menu is
            // drawn in.
            return GameObject.Find("MainMenu_Button_StartGame").GetComponentInChildren<Text>().text;
        }

        private static GameObject LocalizedText(string name, UILocalizationKeys key)
        {
            // The component gets its key before the scene's frames run, and the object is returned
            // as the scene builder's root.
            var text = new GameObject(name).AddComponent<AtomicLocalizeText>();
            text.Key = key;
            return text.gameObject;
        }
    }
}
