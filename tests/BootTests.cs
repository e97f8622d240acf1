/*
 * Starts the game host twice against the same fresh home folder and checks what each start shows.
 * The first start passes a Russian system locale and must show the language menu in ru_ru. It must
 * also write a settings file with that language and a log. The second start follows an edit of the
 * music volume in that file to 0.25. It must go straight to the main menu and leave the edited
 * value as written.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;
using static Dinocide.Tests.SceneParts;

namespace Dinocide.Tests
{
    public class BootTests
    {
        [Fact]
        public void HostStartShowsTheLanguageMenuInTheSystemsLanguageOverTheMainMenuAndASecondStartTheMainMenuWithTheSavedSettings()
        {
            // A new unique home per run means no saved settings exist yet, which is what makes the
            // first start ask for a language.
            var home = Path.Combine(Path.GetTempPath(), "dinocide-host-" + Guid.NewGuid().ToString("N"));
            var settingsPath = Path.Combine(home, ".config", "BelnoFenStudio", "Dinocide", "Settings.xml");

            Assert.Contains("Shown: LanguageSelectionMenu(Clone) with LanguageFlag(Clone) selected in language ru_ru; music: data/sounds/placeholder.ogg",
                            RunHost(home, "ru_RU.UTF-8"));
            var settings = XDocument.Load(settingsPath);
            Assert.Equal("ru_ru", settings.Descendants("language").Single().Value);
            Assert.Equal("Important", settings.Descendants("min_log_severity").Single().Value);
            var log = File.ReadAllText(Directory.GetFiles(Path.Combine(home, ".config", "BelnoFenStudio", "Dinocide", "Logs")).Single());
            Assert.Contains("requires selecting language", log);
            Assert.Contains("Xml data loading result: success", log);

            // Changing a saved value before the second start shows that start reads the file
            // instead of replacing its contents.
            settings.Descendants("volume_music").Single().Value = "0.25";
            settings.Save(settingsPath);
            Assert.Contains("Shown: Canvas with MainMenu_Button_StartGame selected in language ru_ru; music: data/sounds/placeholder.ogg", RunHost(home));
            Assert.Equal("0.25", XDocument.Load(settingsPath).Descendants("volume_music").Single().Value);
        }
    }
}
