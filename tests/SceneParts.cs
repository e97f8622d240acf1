using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Assets.BelnoFen.GameEngine.Common.Unity.Audio;
using Assets.BelnoFen.Scripts.Camera;
using Assets.BelnoFen.Scripts.Controllers.Effects;
using Assets.BelnoFen.Scripts.Controllers.Movements;
using Assets.BelnoFen.Scripts.Controllers.Objects;
using Assets.BelnoFen.Scripts.DataObjects.CharacterObjects;
using Assets.BelnoFen.Scripts.Enums;
using Assets.BelnoFen.Scripts.Interfaces;
using Assets.BelnoFen.Scripts.Models.Player;
using Assets.BelnoFen.Scripts.Models.Player.Mounts;
using Assets.BelnoFen.Scripts.Speedrun;
using Assets.BelnoFen.Scripts.UI;
using Assets.BelnoFen.Scripts.Utilities;
using Assets.BelnoFen.Scripts.Xml;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using GameSceneManager = Assets.BelnoFen.Scripts.UI.SceneManager;
using SceneManager = UnityEngine.SceneManagement.SceneManager;

namespace Dinocide.Tests
{
    /// <summary>
    /// What the tests share (used via <c>using static</c>): scene objects and prefabs built as the editor holds them, the
    /// parts of a level, keys pressed for frames, frames of real length for the game's scene fade (timed by a stopwatch),
    /// and the host run as its own process.
    /// </summary>
    internal static class SceneParts
    {
        /// <summary>The layer of the levels' ground, as the characters' WhatIsGround names it.</summary>
        public const int GroundLayer = 9;

        /// <summary>An object being built: inactive until its serialized fields are set, as a scene or prefab loads it.</summary>
        public static GameObject Make(string name, params Type[] components)
        {
            var gameObject = new GameObject(name);
            // Deactivated before any component is added, so no component's Awake or OnEnable runs
            // until Live or Prefab activates the object after its fields are set.
            gameObject.SetActive(false);
            foreach (var component in components)
            {
                gameObject.AddComponent(component);
            }

            return gameObject;
        }

        public static GameObject Child(GameObject parent, string name, float x = 0f, float y = 0f)
        {
            var child = new GameObject(name);
            // worldPositionStays is false, so x and y are local to the parent rather than world
            // coordinates.
            child.transform.SetParent(parent.transform, false);
            child.transform.localPosition = new Vector3(x, y);
            return child;
        }

        public static T Child<T>(GameObject parent, string name)
            where T : Component
        {
            var child = new GameObject(name);
            child.transform.SetParent(parent.transform, false);
            return child.AddComponent<T>();
        }

        public static GameObject Live(GameObject gameObject)
        {
            // Activation is when the components' Awake and OnEnable run, so every field they read
            // must already be set.
            gameObject.SetActive(true);
            return gameObject;
        }

        public static GameObject Prefab(string path, GameObject gameObject)
        {
            // Registered before activation, in the same order as Register and the Prefab overload
            // below.
            Resources.Register(path, gameObject);
            gameObject.SetActive(true);
            return gameObject;
        }

        /// <summary>A prefab's root, inactive until it is registered as an asset so that it never awakes.</summary>
        public static T Prefab<T>(string name)
            where T : Component
        {
            var root = new GameObject(name);
            root.SetActive(false);
            return root.AddComponent<T>();
        }

        public static T Serialized<T>()
        {
            // nonPublic is true, so a type with only a private or protected parameterless
            // constructor can still be built. A type with no parameterless constructor at all
            // throws.
            return (T)Activator.CreateInstance(typeof(T), true);
        }

        public static object Field(object target, string name)
        {
            return FindField(target.GetType(), name).GetValue(target);
        }

        public static void SetField(object target, string name, object value)
        {
            FindField(target.GetType(), name).SetValue(target, value);
        }

        /// <summary>
        /// Walks the base types because GetField with NonPublic does not return private fields
        /// declared on a base class. A field no level declares throws MissingFieldException with
        /// its name, so a renamed field fails the test at once.
        /// </summary>
        private static FieldInfo FindField(Type type, string name)
        {
            for (; type != null; type = type.BaseType)
            {
                var field = type.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (field != null)
                {
                    return field;
                }
            }

            throw new MissingFieldException(name);
        }

        /// <summary>A level's main camera, following the player within its own box.</summary>
        public static GameObject MainCamera()
        {
            var camera = Make("Main Camera", typeof(Camera), typeof(BoxCollider2D), typeof(GUICameraSingletone),
                              typeof(ScreenStateWatcher), typeof(CameraMovementController));
            camera.tag = "MainCamera";
            // A 1000 by 1000 box around the camera's start, far wider than the 400-wide ground,
            // serves as its bounds.
            camera.GetComponent<BoxCollider2D>().size = new Vector2(1000f, 1000f);
            camera.GetComponent<CameraMovementController>().CameraBounds = camera.GetComponent<BoxCollider2D>();
            return Live(camera);
        }

        public static GameObject Ground()
        {
            var ground = Live(Make("Ground", typeof(BoxCollider2D)));
            // Must stay the bit set in each character's WhatIsGround (1 << 9 = 512), or ground
            // checks never find it.
            ground.layer = GroundLayer;
            ground.GetComponent<BoxCollider2D>().size = new Vector2(400f, 40f);
            // The box spans y from -40.5 to -0.5. A character at the origin has its GroundCheck at
            // -0.6, just 0.1 inside the top.
            ground.transform.position = new Vector3(0f, -20.5f);
            return ground;
        }

        public static PlayerSpawn Spawn(GameObject stonePrefab, GameObject playerPrefab, GameObject guiPrefab)
        {
            var spawnObject = Make("PlayerSpawn");
            var spawn = spawnObject.AddComponent<PlayerSpawn>();
            spawn.DefaultWeapon = stonePrefab.GetComponent<BaseWeaponModel>();
            spawn.PlayerPrefab = playerPrefab.GetComponent<PlayerModel>();
            spawn.GUIManagerPrefab = guiPrefab.GetComponent<PlayerGUIController>();
            spawn.LevelMusic = MusicId.WorldMap;
            // Activated only after the three prefab fields are set.
            Live(spawnObject);
            return spawn;
        }

        public static GameObject Character<T>(string name, string dataName, bool canSwim = false)
            where T : PlayerModel
        {
            var character = Make(name, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(CircleCollider2D), typeof(SpriteRenderer),
                                 typeof(Animator), typeof(EffectBlinkController));
            if (canSwim)
            {
                // Only characters made with canSwim, as every mount is, get the Swim state.
                character.GetComponent<Animator>().AddState("Swim", 1);
            }

            character.tag = "Player";
            var model = character.AddComponent<T>();
            model.DataObject = new CharacterPlayer { Name = dataName, HealthMax = 100f };
            model.GroundCheck = Child(character, "GroundCheck", 0f, -0.6f).transform;
            // A mask with only GroundLayer's bit set: 1 << 9 = 512.
            model.WhatIsGround = 1 << GroundLayer;
            character.AddComponent<PlayerMovementController>();
            return character;
        }

        /// <summary>A weapon prefab: a kinematic body, a box, a sprite, its controller (WeaponController unless others are
        /// given) and its model.</summary>
        public static GameObject Weapon<T>(string name, string tag = "PlayerWeapon", params Type[] controllers)
            where T : BaseWeaponModel
        {
            // Order of components: body, box, sprite, then the given controllers (WeaponController
            // when none are given), and the model last.
            var weapon = Make(name, new[] { typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(SpriteRenderer) }
                                    .Concat(controllers.Length > 0 ? controllers : new[] { typeof(WeaponController) }).Append(typeof(T)).ToArray());
            weapon.tag = tag;
            weapon.GetComponent<Rigidbody2D>().isKinematic = true;
            // Looks up only a public instance field, and types without WeaponIcon are skipped. The
            // icon's name is the weapon's name plus " icon", e.g. "Axe icon".
            typeof(T).GetField("WeaponIcon")?.SetValue(weapon.GetComponent<T>(), new Sprite { name = name + " icon" });
            return weapon;
        }

        /// <summary>A mount prefab: a character whose attack is the weapon prefab.</summary>
        public static GameObject Mount<T>(string name, GameObject weaponPrefab)
            where T : MountModel
        {
            // The mount's name is both its object name and its data name.
            var mount = Character<T>(name, name, canSwim: true);
            // currentWeapon is not public, so it is set by reflection to the weapon prefab's
            // transform.
            SetField(mount.GetComponent<T>(), "currentWeapon", weaponPrefab.transform);
            return mount;
        }

        /// <summary>The player's HUD prefab: health and energy bars, gems, the weapons' icons (and the speedrun's, when given).</summary>
        public static GameObject Gui(GameObject speedrunGui = null)
        {
            var gui = Make("PlayerGUI", typeof(Canvas), typeof(CanvasScaler), typeof(PlayerGUIController));
            var controller = gui.GetComponent<PlayerGUIController>();
            // With no speedrun GUI given, SpeedrunGUIPrefab stays null.
            controller.SpeedrunGUIPrefab = speedrunGui?.GetComponent<SpeedrunGUICotroller>();
            var healthBar = Child(gui, "Health bar");
            Child(healthBar, "PlayerIcon").AddComponent<Image>();
            Child(healthBar, "Fill").AddComponent<Image>();
            SetField(controller, "healthbarSlider", healthBar.AddComponent<Slider>());
            SetField(controller, "energybarSlider", Child(gui, "Energy bar").AddComponent<Slider>());
            SetField(controller, "gemsCounter", Child(gui, "Gems").AddComponent<Text>());
            SetField(controller, "playerWeaponIcon", Child(gui, "Weapon").AddComponent<Image>());
            SetField(controller, "mountWeaponIcon", Child(gui, "Mount weapon").AddComponent<Image>());
            // Returned still inactive; Prefab activates it once it is registered.
            return gui;
        }

        public static void LoadScene(string name, Action build)
        {
            // The builder is registered before the load so that the load builds this scene. One
            // frame then lets its objects start.
            SceneManager.RegisterSceneBuilder(name, build);
            SceneManager.LoadScene(name);
            GameBoot.RunFrames(1);
        }

        /// <summary>Loads a level and runs its frames until the game's fade in is over.</summary>
        public static void LoadLevel(string level)
        {
            SceneManager.LoadScene(level);
            GameBoot.RunFrames(2);
            // The fade is timed by a stopwatch, so only real frames move it on.
            RunRealFramesUntil(() => !GameSceneManager.IsFadeOut);
        }

        /// <summary>Presses a key for some frames, releases it and runs the frame that sees it released.</summary>
        public static void Press(KeyCode key, int framesHeld = 1)
        {
            Input.SetKey(key, true);
            GameBoot.RunFrames(framesHeld);
            // The release frame lets the next Press of the same key be seen as a new key-down.
            Input.SetKey(key, false);
            GameBoot.RunFrames(1);
        }

        /// <summary>Frames that take as long in real time as in game time: the game's scene fade goes by a stopwatch.</summary>
        public static void RunRealFrames(int count, float frameSeconds = GameBoot.FrameSeconds)
        {
            for (var i = 0; i < count; i++)
            {
                // 17 ms is about a 60th of a second of wall time per frame, for the
                // stopwatch-timed fade.
                Thread.Sleep(17);
                GameBoot.RunFrames(1, frameSeconds);
            }
        }

        public static bool RunRealFramesUntil(Func<bool> done, float frameSeconds = GameBoot.FrameSeconds)
        {
            // Capped at 300 frames, at least about 5.1 s of sleeping. The last check is returned,
            // so callers assert instead of hanging.
            for (var i = 0; i < 300 && !done(); i++)
            {
                RunRealFrames(1, frameSeconds);
            }

            return done();
        }

        /// <summary>The game's scene switch to the scene, and its fade in.</summary>
        public static void WaitForScene(string scene)
        {
            RunRealFramesUntil(() => Application.loadedLevelName == scene);
            // Fails here with both names when the switch never came within the cap.
            Assert.Equal(scene, Application.loadedLevelName);
            RunRealFramesUntil(() => !GameSceneManager.IsFadeOut);
        }

        /// <summary>The music source plays a track of the music's playlist (all tracks are one placeholder file).</summary>
        public static void AssertMusic(MusicId musicId)
        {
            var tracks = XmlDataProvider.Instance.XmlMusic.FindPlaylist(musicId.ToString()).Playlist;
            // CurrentMusicTrack is null until a track starts; the wait then goes on.
            Assert.True(RunRealFramesUntil(() => tracks.Contains(MusicSource.Instance.CurrentMusicTrack?.MusicResource)));
        }

        /// <summary>Runs the host (the game's program) with HOME there and the system's language (locale) given, as its own
        /// process, which ends with exit code 0; what it printed.</summary>
        public static string RunHost(string home, string locale = "en_US.UTF-8")
        {
            var start = new ProcessStartInfo("dotnet", "exec \"" + Path.Combine(AppContext.BaseDirectory, "Dinocide.dll") + "\" 120")
                            {
                                UseShellExecute = false,
                                RedirectStandardOutput = true,
                                WorkingDirectory = AppContext.BaseDirectory
                            };
            // HOME and LC_ALL are set only in the child's environment, not in the test process.
            start.Environment["HOME"] = home;
            start.Environment["LC_ALL"] = locale;
            using (var process = Process.Start(start))
            {
                // Output is read to its end before WaitForExit. Otherwise a full output pipe would
                // block the child and the wait would never return.
                var output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                Assert.Equal(0, process.ExitCode);
                return output;
            }
        }
    }
}
