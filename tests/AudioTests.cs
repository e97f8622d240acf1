/*
 * Boots the game once, clears the scene, and then steps the frame loop by hand to check the audio
 * code. The checks cover music playlists and where a track resumes, fades between tracks, queue
 * order, and pausing and loss of focus. They also cover pooled and standalone sound sources,
 * sounds tied to scene objects, and options-menu volume sliders that are saved to the settings
 * file and read back from it. The music and audio singletons outlive a single test, so each test
 * starts with Boot. Every change to shared state, such as pause, focus, mute or saved volumes, is
 * undone in a finally block so a failing assert cannot leak it into later tests.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using Assets.BelnoFen.GameEngine.Common.Unity.Audio;
using Assets.BelnoFen.GameEngine.Common.Xml;
using Assets.BelnoFen.GameEngine.Common.Xml.XmlDataObjects;
using Assets.BelnoFen.GameEngine.Common.Xml.XmlDataObjects.Resources;
using Assets.BelnoFen.Scripts;
using Assets.BelnoFen.Scripts.Audio;
using Assets.BelnoFen.Scripts.Controllers.Sounds;
using Assets.BelnoFen.Scripts.Enums;
using Assets.BelnoFen.Scripts.Enums.Sounds;
using Assets.BelnoFen.Scripts.UI;
using Assets.BelnoFen.Scripts.UI.Options;
using Assets.BelnoFen.Scripts.Xml;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using SceneManager = UnityEngine.SceneManagement.SceneManager;

namespace Dinocide.Tests
{
    public class AudioTests
    {
        private const string Placeholder = "data/sounds/placeholder.ogg";

        private static DinocideMusicManager Manager
        {
            get { return DinocideMusicManager.Instance; }
        }

        private static AudioSource MusicAudio
        {
            get { return MusicSource.Instance.GetComponent<AudioSource>(); }
        }

        /// <summary>
        /// Null when MusicSource has no current track; the victory step relies on this after its
        /// single play has ended.
        /// </summary>
        private static XmlMusicResource Current
        {
            get { return MusicSource.Instance.CurrentMusicTrack?.MusicResource; }
        }

        /// <summary>
        /// The checks run in sequence on one source, so each step starts from the state the
        /// previous step left.
        /// </summary>
        [Fact]
        public void ScreenMusicPlaysItsPlaylistAsItsModeSaysAndContinuesWhereItStopped()
        {
            Boot();
            Manager.PlayMusicById(MusicId.MainMenu, true);
            // Waiting for time to pass 0.1 s gives a nonzero stop position, so the resume check
            // below cannot pass by accident with 0.
            RunUntil(() => Current == Track(MusicId.MainMenu) && MusicAudio.time > 0.1f);
            Assert.True(MusicAudio.loop);
            var stopTime = MusicAudio.time;

            Manager.PlayMusicById(MusicId.Level1, true);
            RunUntil(() => Current == Track(MusicId.Level1) && MusicAudio.isPlaying);
            // Switching to another playlist starts its track from the beginning rather than at the
            // menu track's position.
            Assert.Equal(0f, MusicAudio.time);
            GameBoot.RunSeconds(0.6f);
            Assert.True(MusicAudio.isPlaying);

            // the main menu's playlist continues a track stopped less than its seconds_to_continue ago
            Manager.PlayMusicById(MusicId.MainMenu, true);
            RunUntil(() => Current == Track(MusicId.MainMenu) && MusicAudio.isPlaying);
            // Compared to 3 decimals: the menu track resumes at stopTime instead of restarting.
            Assert.Equal(stopTime, MusicAudio.time, 3);

            // a sequential playlist goes on to its next track, then from the first again
            var twoTracks = new XmlPlaylist(new XElementWrapper(XElement.Parse(
                "<playlist><header><id>Two</id></header><data><mode>Sequental</mode><tracks><track>" + Placeholder
                + "</track><track>" + Placeholder + "</track></tracks></data></playlist>")));
            Manager.PlaySpecificPlaylist(twoTracks);
            RunUntil(() => Current == twoTracks.Playlist[0]);
            // The menu track looped, but this one does not, so it can end and the sequential
            // playlist can move on.
            Assert.False(MusicAudio.loop);
            RunUntil(() => Current == twoTracks.Playlist[1]);
            // After the second track, the playlist wraps back to its first entry.
            RunUntil(() => Current == twoTracks.Playlist[0] && MusicAudio.isPlaying);

            // a null playlist stops the music
            Manager.PlaySpecificPlaylist(null);
            // Checked with no frame run in between, so a null playlist stops the music at once.
            Assert.False(MusicAudio.isPlaying);

            // the victory music plays once and nothing follows it
            Manager.PlayMusicById(MusicId.Victory, false);
            RunUntil(() => Current == Track(MusicId.Victory));
            // This assumes the victory track ends within these 0.5 s; after it, nothing is current
            // because nothing follows.
            GameBoot.RunSeconds(0.5f);
            Assert.False(MusicSource.Instance.IsPlaying);
            Assert.Null(Current);
        }

        /// <summary>
        /// With Fade, a switch takes about two fade lengths: the old track fades out while it is
        /// still current, then the new track fades in from 0.
        /// </summary>
        [Fact]
        public void SwitchingMusicWithAFadeLowersTheOldTrackWhileFramesRunThenFadesTheNewOneIn()
        {
            Boot();
            var source = MusicSource.Instance;
            // The source is silent when this call is made, so the new track starts at volume 0 and
            // rises to VolumeFinal over FadeLengthSeconds.
            source.PlayMusic(Track(MusicId.Level2), AudioQueueMode.NoQueue, MusicTranslationMode.Fade, true, 0);
            RunUntil(() => Current == Track(MusicId.Level2));
            Assert.Equal(0f, MusicAudio.volume);
            GameBoot.RunSeconds(source.FadeTranslation.FadeLengthSeconds);
            var full = source.VolumeFinal;
            Assert.True(full > 0f);
            Assert.Equal(full, MusicAudio.volume, 3);

            source.PlayMusic(Track(MusicId.Level3), AudioQueueMode.NoQueue, MusicTranslationMode.Fade, true, 0);
            GameBoot.RunSeconds(source.FadeTranslation.FadeLengthSeconds / 2);
            Assert.Same(Track(MusicId.Level2), Current);
            // Halfway through the fade-out, Level2 is still current at about half volume; the 40
            // to 60 percent range allows for frame steps.
            Assert.InRange(MusicAudio.volume, full * 0.4f, full * 0.6f);

            RunUntil(() => Current == Track(MusicId.Level3));
            // The switch to Level3 comes only once the old track is almost silent, below 10
            // percent of full.
            Assert.True(MusicAudio.volume < full * 0.1f);
            GameBoot.RunSeconds(source.FadeTranslation.FadeLengthSeconds);
            Assert.Equal(full, MusicAudio.volume, 3);
        }

        /// <summary>
        /// PlayLast appends to the queue and PlayNext goes in front of it. So after Defeat the
        /// order is GameEnd and then Boss, although Boss was queued first.
        /// </summary>
        [Fact]
        public void QueueModesOrderWhatPlaysAfterTheCurrentTrack()
        {
            Boot();
            var source = MusicSource.Instance;
            Manager.PlayMusicById(MusicId.Defeat, false);
            RunUntil(() => Current == Track(MusicId.Defeat));
            source.PlayMusic(Track(MusicId.Boss), AudioQueueMode.PlayLast, MusicTranslationMode.NoTranslation, false, 0);
            source.PlayMusic(Track(MusicId.GameEnd), AudioQueueMode.PlayNext, MusicTranslationMode.NoTranslation, false, 0);
            // The list is seeded with the current track because Record compares against
            // played.Last(), which throws on an empty list.
            var played = new List<XmlMusicResource> { Current };
            RunUntil(() => Record(played) == Track(MusicId.Boss));

            // a track played without queue drops what was queued
            source.PlayMusic(Track(MusicId.Intro), AudioQueueMode.PlayLast, MusicTranslationMode.NoTranslation, false, 0);
            // NoQueue drops Intro, which was queued just before, so Intro never shows up in the
            // recorded list.
            source.PlayMusic(Track(MusicId.Store), AudioQueueMode.NoQueue, MusicTranslationMode.NoTranslation, false, 0);
            RunUntil(() => Record(played) == Track(MusicId.Store));
            GameBoot.RunSeconds(1f);
            // One more second plus a final record would catch anything that followed Store; the
            // expected list shows nothing does.
            Record(played);

            // Track maps each id to its playlist's first resource, so the list compares resources
            // rather than ids.
            Assert.Equal(new[] { MusicId.Defeat, MusicId.GameEnd, MusicId.Boss, MusicId.Store }.Select(Track), played);
            Assert.False(source.IsPlaying);
        }

        [Fact]
        public void PausingTheGameLowersOrPausesTheMusicAndResumingBringsItBack()
        {
            Boot();
            Manager.PlayMusicById(MusicId.WorldMap, true);
            RunUntil(() => Current == Track(MusicId.WorldMap) && MusicAudio.isPlaying);
            var full = MusicAudio.volume;

            // Pausing the game lowers the music to 33 percent of full; unpausing in finally keeps
            // a failed assert from leaving the shared game paused.
            PauseManager.PauseGame();
            try
            {
                Assert.Equal(full * 0.33f, MusicAudio.volume, 3);
            }
            finally
            {
                PauseManager.UnpauseGame();
            }

            Assert.Equal(full, MusicAudio.volume, 3);

            // Losing focus silences the music completely, unlike a pause, which only lowers it;
            // focus is given back in finally.
            Main.Instance.OnApplicationFocus(false);
            try
            {
                Assert.Equal(0f, MusicAudio.volume);
            }
            finally
            {
                Main.Instance.OnApplicationFocus(true);
            }

            Assert.Equal(full, MusicAudio.volume, 3);

            Manager.PauseMusic();
            var heldTime = MusicAudio.time;
            GameBoot.RunSeconds(0.5f);
            Assert.False(MusicAudio.isPlaying);
            // While the music is paused, its time stays put over 0.5 s of frames, and resuming
            // continues from that same time.
            Assert.Equal(heldTime, MusicAudio.time);
            Manager.ResumeMusic();
            Assert.True(MusicAudio.isPlaying);
            Assert.Equal(heldTime, MusicAudio.time, 3);
        }

        [Fact]
        public void AudioSystemPlaysSoundsOnSoundSourcesIn2DOr3DLoopedAndIgnoringMuteWhereAsked()
        {
            Boot();
            AudioSystem.PlaySound(SoundUI.MenuItemFocused);
            SoundSource pooled = null;
            // The UI sound plays on a pooled source; PlayingPooledSource tells pooled sources
            // apart by their parent transform.
            RunUntil(() => (pooled = PlayingPooledSource()) != null);
            var pooledAudio = pooled.GetComponent<AudioSource>();
            Assert.Equal("placeholder", pooledAudio.clip.name);
            var samples = new float[pooledAudio.clip.samples * pooledAudio.clip.channels];
            pooledAudio.clip.GetData(samples, 0);
            // The peak sample above 0.01 shows the loaded clip holds real audio, not silence.
            Assert.True(samples.Max(Math.Abs) > 0.01f);
            // A spatialBlend of 0 is fully 2D; the geyser below gets 1, which is fully 3D.
            Assert.Equal(0f, pooledAudio.spatialBlend);
            // The pooled sound plays at half the sound volume, for example 0.5 × 0.8 = 0.4 when
            // VolumeSound is 0.8.
            Assert.Equal(0.5f * AudioSystem.Instance.VolumeSound, pooledAudio.volume, 3);

            var geyser = new GameObject("Geyser").AddComponent<SoundSource>();
            geyser.IgnoreMute = true;
            // Await blocks until the clip has loaded, so the geyser is already playing before mute
            // is switched on.
            geyser.PlaySoundLooped(AudioLoader.LoadAudioClip(SoundAction.a_swim).Await(), true);
            var geyserAudio = geyser.GetComponent<AudioSource>();
            // Muting drops the pooled source to 0, while the geyser, which ignores mute, uses
            // VolumeSoundIgnoreMute instead.
            AudioSystem.Instance.MuteSounds = true;
            try
            {
                Assert.Equal(0f, pooledAudio.volume);
                Assert.Equal(0.5f * AudioSystem.Instance.VolumeSoundIgnoreMute, geyserAudio.volume, 3);
            }
            finally
            {
                AudioSystem.Instance.MuteSounds = false;
            }

            GameBoot.RunSeconds(1f);
            Assert.False(pooled.IsPlaying);
            // After 1 s the non-looped pooled sound has ended and reports IsStopPlaying; the
            // looped geyser is still playing.
            Assert.True(pooled.IsStopPlaying);
            Assert.True(geyser.IsPlaying);
            Assert.Equal(1f, geyserAudio.spatialBlend);
            Object.Destroy(geyser.gameObject);
            // Destroy takes effect only after a frame runs, so the geyser's AudioSource is checked
            // after one frame.
            GameBoot.RunFrames(1);
            Assert.False(geyserAudio.isPlaying);
        }

        [Fact]
        public void AmbientAndObjectSoundsPlayWithTheirObjectsAndStopWithThem()
        {
            Boot();
            AudioSource ambient = null;
            AudioSource bell = null;
            // The builder runs on the next frame after LoadScene, so the ambient and bell
            // variables stay null until RunUntil steps frames.
            SceneManager.RegisterSceneBuilder("AudioCave", () =>
            {
                var waterfall = new GameObject("Waterfall");
                ambient = waterfall.AddComponent<AudioSource>();
                waterfall.AddComponent<AmbientSoundPlayer>().ActionSound = SoundAction.a_swim;
                var bellObject = new GameObject("Bell");
                bell = bellObject.AddComponent<AudioSource>();
                bellObject.AddComponent<ActiveObjectSounds>().ActionSound = SoundAction.d_generic_interaction_01;
            });
            SceneManager.LoadScene("AudioCave");
            // The bell only needs its clip loaded; unlike the ambient sound, it must not be
            // playing yet.
            RunUntil(() => ambient != null && ambient.isPlaying && bell.clip != null);
            Assert.True(ambient.loop);

            var enemy = new GameObject("Enemy").AddComponent<BoxCollider2D>();
            // A collision with an untagged object leaves the bell silent, while the object tagged
            // Player below starts it.
            bell.SendMessage("OnCollisionEnter2D", new Collision2D(enemy));
            Assert.False(bell.isPlaying);
            var player = new GameObject("Player") { tag = "Player" }.AddComponent<BoxCollider2D>();
            bell.SendMessage("OnCollisionEnter2D", new Collision2D(player));
            Assert.True(bell.isPlaying);

            // Deactivating the object stops its ambient sound at once, without running a frame.
            ambient.gameObject.SetActive(false);
            Assert.False(ambient.isPlaying);
            // Loading another scene destroys the bell's object, which stops its sound.
            LoadEmptyScene();
            Assert.False(bell.isPlaying);
        }

        [Fact]
        public void VolumeSlidersOfTheOptionsMenuChangePlayingSourcesAtOnceAndAreSavedAndLoaded()
        {
            Boot();
            var audioSystem = AudioSystem.Instance;
            // The volumes are kept so the finally block can restore them and save them over the
            // values this test writes.
            var oldMusic = audioSystem.VolumeMusic;
            var oldSound = audioSystem.VolumeSound;
            MenuActionsController menu = null;
            SceneManager.RegisterSceneBuilder("AudioOptionsMenu", () =>
            {
                new GameObject("EventSystem").AddComponent<EventSystem>();
                var mainPanel = new GameObject("MainPanel");
                mainPanel.AddComponent<Button>();
                var optionsPanel = new GameObject("OptionsPanel");
                // The options panel starts inactive, and ShowOptionsMenu below is what brings it
                // up.
                optionsPanel.SetActive(false);
                optionsPanel.AddComponent<OptionsMenu>();
                foreach (var child in new[] { "MusicVolume", "SoundVolume", "Back" })
                {
                    new GameObject(child).transform.SetParent(optionsPanel.transform);
                }

                optionsPanel.transform.GetChild(0).gameObject.AddComponent<MusicVolumeSliderControl>();
                optionsPanel.transform.GetChild(1).gameObject.AddComponent<SoundVolumeSliderControl>();
                optionsPanel.transform.GetChild(2).gameObject.AddComponent<Button>();
                menu = new GameObject("Menu").AddComponent<MenuActionsController>();
                menu.MenuObjects = new[] { mainPanel, optionsPanel };
                menu.VersionText = new GameObject("Version").AddComponent<Text>();
            });
            SceneManager.LoadScene("AudioOptionsMenu");
            RunUntil(() => MusicSource.Instance.IsPlaying && menu != null && menu.MenuObjects[0].activeSelf);
            try
            {
                menu.ShowOptionsMenu();
                // Two frames let the options panel become active and its controls get set up
                // before the sliders are read.
                GameBoot.RunFrames(2);
                var sliders = menu.MenuObjects[1].GetComponentsInChildren<Slider>();
                // Slider values are on a scale of 0 to 9: 3 gives a music volume of 3/9 ≈ 0.333,
                // and 6 gives a sound volume of 6/9 ≈ 0.667.
                sliders[0].value = 3;
                sliders[1].value = 6;
                GameBoot.RunFrames(1);
                Assert.Equal(3 / 9f, audioSystem.VolumeMusic, 4);
                // The playing music changes in the same frame, to its own VolumeSelf times the new
                // 3/9.
                Assert.Equal(MusicSource.Instance.VolumeSelf * 3 / 9f, MusicAudio.volume, 4);
                SoundSource pooled = null;
                RunUntil(() => (pooled = PlayingPooledSource()) != null);
                Assert.Equal(0.5f * 6 / 9f, pooled.GetComponent<AudioSource>().volume, 4);

                // The last Button among the panel's children is Back on the third child; clicking
                // it writes the audiosetting values to Global.Config.FilePath.
                menu.MenuObjects[1].GetComponentsInChildren<Button>().Last().onClick.Invoke();
                var saved = XDocument.Load(Global.Config.FilePath).Descendants("audiosetting").Single();
                Assert.Equal(3 / 9f, float.Parse(saved.Element("volume_music").Value, CultureInfo.InvariantCulture), 4);
                Assert.Equal(6 / 9f, float.Parse(saved.Element("volume_sound").Value, CultureInfo.InvariantCulture), 4);

                // the next start: the settings file read again, the audio system loads its volumes from it
                LoadEmptyScene();
                // The volumes are set to 1 first so the checks below can only pass if the values
                // are read back from the file.
                audioSystem.VolumeMusic = 1f;
                audioSystem.VolumeSound = 1f;
                // The config must be reread before AudioSystem.LoadSettings, because the audio
                // system takes its volumes from the loaded config.
                Global.Config.LoadSettings();
                audioSystem.LoadSettings();
                Assert.Equal(3 / 9f, audioSystem.VolumeMusic, 4);
                Assert.Equal(6 / 9f, audioSystem.VolumeSound, 4);
            }
            finally
            {
                LoadEmptyScene();
                audioSystem.VolumeMusic = oldMusic;
                audioSystem.VolumeSound = oldSound;
                // Saving the old volumes again keeps this test's 3/9 and 6/9 out of the settings
                // file for later runs.
                Global.Config.SaveSettings();
            }
        }

        /// <summary>
        /// Loading the empty scene destroys objects left by an earlier test; DontDestroyOnLoad
        /// objects, such as the music source, survive it.
        /// </summary>
        private static void Boot()
        {
            GameBoot.EnsureBooted();
            LoadEmptyScene();
        }

        private static void LoadEmptyScene()
        {
            // Unless a builder is registered for AudioEmpty, loading it only clears the scene and
            // sends OnLevelWasLoaded with index -1.
            SceneManager.LoadScene("AudioEmpty");
            // LoadScene takes effect only when the next frame starts, so one frame must run.
            GameBoot.RunFrames(1);
        }

        // runs frames until the condition holds (sounds and music load in the background meanwhile)
        private static void RunUntil(Func<bool> condition)
        {
            // This tries at most 1000 frames with a 1 ms sleep each; the final assert turns a
            // timeout into a test failure instead of a hang.
            for (var i = 0; i < 1000 && !condition(); i++)
            {
                GameBoot.RunFrames(1);
                Thread.Sleep(1);
            }

            Assert.True(condition());
        }

        private static XmlMusicResource Track(MusicId musicId)
        {
            // The enum name is used as the playlist id, so MusicId.Level2 looks up the playlist
            // "Level2" and takes its first track.
            return XmlDataProvider.Instance.XmlMusic.FindPlaylist(musicId.ToString()).Playlist[0];
        }

        /// <summary>
        /// Appends the current track only when it differs from the last one recorded, and null is
        /// skipped. This way, calling it every frame records each change once.
        /// </summary>
        private static XmlMusicResource Record(List<XmlMusicResource> played)
        {
            var current = Current;
            if (current != null && current != played.Last())
            {
                played.Add(current);
            }

            return current;
        }

        private static SoundSource PlayingPooledSource()
        {
            // Pooled sources are the ones with a parent transform; a standalone source such as the
            // geyser has none and is never picked.
            return Object.FindObjectsOfType<SoundSource>()
                         .FirstOrDefault(s => s.IsPlaying && s.transform.parent != null);
        }
    }
}
