/*
 * A lazily created singleton that holds the music and sound volumes and their mute flags, stores
 * the volumes in Config, and pushes every change to each registered SoundSourceBase through
 * RefreshVolumes. One-shot sounds go through PlaySound, which asks AudioLoader for a load task and
 * hands it to a pooled SoundSource. If the clip is not loaded yet, a coroutine on that same source
 * waits for it, and the source is marked as loading so TakeSoundSource will not hand it out again.
 * The pool hangs under one hidden GameObject that survives scene loads. Dispose tears all of this
 * down and clears the singleton, so the next Instance read builds a fresh one.
 */
namespace Assets.BelnoFen.GameEngine.Common.Unity.Audio
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Globalization;

    using Assets.BelnoFen.GameEngine.Common.Logging;
    using Assets.BelnoFen.GameEngine.Common.Threading;
    using Assets.BelnoFen.Scripts.Enums.Config;
    using static Assets.BelnoFen.Scripts.Global;

    using UnityEngine;

    using Object = UnityEngine.Object;

    public sealed class AudioSystem : IDisposable
    {
        /// <summary>
        /// Cap on pooled one-shot sources. Once all of them are busy, TakeSoundSource takes them in
        /// rotation and cuts off whatever the chosen one was playing.
        /// </summary>
        private const int MaxPooledSoundSources = 16;

        private const float DefaultVolumeMaster = 1f;

        /// <summary>
        /// Used when no music setting is stored or the stored text does not parse.
        /// </summary>
        private const float DefaultVolumeMusic = 0.5f;

        private const float DefaultVolumeSound = 1f;

        /// <summary>
        /// Created on the first Instance read and reset to null by Dispose.
        /// </summary>
        private static AudioSystem instance;

        /// <summary>
        /// Every SoundSourceBase that registered in its Awake. Destroyed Unity objects compare
        /// equal to null, and they are pruned in Register and RefreshVolumes.
        /// </summary>
        private readonly List<SoundSourceBase> sources = new List<SoundSourceBase>();

        private readonly List<SoundSource> pooledSoundSources = new List<SoundSource>();

        /// <summary>
        /// Pooled sources whose coroutine is still waiting for a clip. They are silent, so
        /// IsPlaying alone would make them look free.
        /// </summary>
        private readonly HashSet<SoundSource> loadingSoundSources = new HashSet<SoundSource>();

        private GameObject poolObject;

        /// <summary>
        /// Rotating index into the pool, used only when every pooled source is busy. It is wrapped
        /// with a modulo before each use.
        /// </summary>
        private int nextPooledSoundSource;

        private bool muteMusic;

        private bool muteSounds;

        /// <summary>
        /// Holds the chosen level even while muted. The public getter reports 0 during mute, so
        /// unmuting restores this value.
        /// </summary>
        private float volumeMusic = DefaultVolumeMusic;

        private float volumeSound = DefaultVolumeSound;

        private AudioSystem()
        {
        }

        public static AudioSystem Instance
        {
            get
            {
                return instance ?? (instance = new AudioSystem());
            }
        }

        /// <summary>
        /// Mute is kept only in memory: unlike the volumes, it is never written to Config. Setting
        /// the same value again skips the refresh.
        /// </summary>
        public bool MuteMusic
        {
            get
            {
                return this.muteMusic;
            }

            set
            {
                if (this.muteMusic == value)
                {
                    return;
                }

                this.muteMusic = value;
                this.RefreshVolumes();
            }
        }

        public bool MuteSounds
        {
            get
            {
                return this.muteSounds;
            }

            set
            {
                if (this.muteSounds == value)
                {
                    return;
                }

                this.muteSounds = value;
                this.RefreshVolumes();
            }
        }

        /// <summary>
        /// Reads 0 while music is muted. Writing clamps the value to 0..1, stores it, and refreshes
        /// all sources, even during mute. For example, setting 1.4 stores "1".
        /// </summary>
        public float VolumeMusic
        {
            get
            {
                return this.muteMusic ? 0f : this.volumeMusic;
            }

            set
            {
                this.volumeMusic = ClampVolume(value);
                StoreSetting(AudioSetting.VolumeMusic, this.volumeMusic);
                this.RefreshVolumes();
            }
        }

        /// <summary>
        /// Same as VolumeMusic but for one-shot sounds: it reads 0 while sounds are muted.
        /// </summary>
        public float VolumeSound
        {
            get
            {
                return this.muteSounds ? 0f : this.volumeSound;
            }

            set
            {
                this.volumeSound = ClampVolume(value);
                StoreSetting(AudioSetting.VolumeSound, this.volumeSound);
                this.RefreshVolumes();
            }
        }

        /// <summary>
        /// The stored sound level, returned even while sounds are muted.
        /// </summary>
        public float VolumeSoundIgnoreMute
        {
            get
            {
                return this.volumeSound;
            }
        }

        /// <summary>
        /// Mathf.Clamp01, so -0.2 becomes 0 and 1.5 becomes 1.
        /// </summary>
        public static float ClampVolume(float volume)
        {
            return Mathf.Clamp01(volume);
        }

        /// <summary>
        /// The enum value's name is passed along only to label the warning logged when no clip
        /// comes back.
        /// </summary>
        public static void PlaySound<TSoundEnum>(TSoundEnum sound)
            where TSoundEnum : struct
        {
            Instance.PlayLoadedSound(AudioLoader.LoadAudioClip(sound), sound.ToString());
        }

        /// <summary>
        /// Destroying the pool object also destroys its child SoundSource objects. The singleton is
        /// cleared only if it is this instance, so disposing a stale instance leaves the live one
        /// alone.
        /// </summary>
        public void Dispose()
        {
            foreach (var source in this.sources)
            {
                if (source != null)
                {
                    source.StopPlaying();
                }
            }

            this.sources.Clear();
            this.pooledSoundSources.Clear();
            this.loadingSoundSources.Clear();

            if (this.poolObject != null)
            {
                Object.Destroy(this.poolObject);
                this.poolObject = null;
            }

            AudioLoader.UnloadSounds();

            if (ReferenceEquals(instance, this))
            {
                instance = null;
            }
        }

        /// <summary>
        /// The master volume goes straight to AudioListener.volume and is not kept in a field. With
        /// nothing stored, the defaults are master 1, sound 1 and music 0.5.
        /// </summary>
        public void LoadSettings()
        {
            AudioListener.volume = ReadSetting(AudioSetting.VolumeMaster, DefaultVolumeMaster);
            this.volumeSound = ReadSetting(AudioSetting.VolumeSound, DefaultVolumeSound);
            this.volumeMusic = ReadSetting(AudioSetting.VolumeMusic, DefaultVolumeMusic);

            this.RefreshVolumes();
        }

        /// <summary>
        /// Prunes destroyed entries first and ignores duplicates, so each source is refreshed only
        /// once per change.
        /// </summary>
        public void Register(SoundSourceBase source)
        {
            this.sources.RemoveAll(s => s == null);
            if (!this.sources.Contains(source))
            {
                this.sources.Add(source);
            }
        }

        /// <summary>
        /// Returns the default unclamped when Config is null or the text is empty or unparsable.
        /// Otherwise it parses with the invariant culture, so "0.75" reads the same under any
        /// locale, and clamps: "2" becomes 1.
        /// </summary>
        private static float ReadSetting(AudioSetting setting, float defaultValue)
        {
            var config = Config;
            var text = config != null ? config.GetSetting(setting) : null;
            float value;
            if (string.IsNullOrEmpty(text)
                || !float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                return defaultValue;
            }

            return ClampVolume(value);
        }

        /// <summary>
        /// Writes with the invariant culture so that ReadSetting parses the value back. Does
        /// nothing when Config is null.
        /// </summary>
        private static void StoreSetting(AudioSetting setting, float value)
        {
            var config = Config;
            if (config != null)
            {
                config.SetSetting(setting, value.ToString(CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Takes a source first, even when the task ends with no clip, in which case the source
        /// simply stays idle.
        /// </summary>
        private void PlayLoadedSound(Task<AudioClipVorbisWrapper> loadTask, string soundName)
        {
            var source = this.TakeSoundSource();
            if (loadTask.HasEnded)
            {
                PlayOn(source, loadTask.Result, soundName);
                return;
            }

            // The mark goes on before the coroutine starts so that TakeSoundSource skips this
            // silent but waiting source. The coroutine runs on the source itself so that
            // StopAllCoroutines can cancel it when the source is reused.
            this.loadingSoundSources.Add(source);
            source.StartCoroutine(this.PlayWhenLoaded(source, loadTask, soundName));
        }

        /// <summary>
        /// A null wrapper or null AudioClip logs a warning and leaves the source idle. IgnoreMute
        /// is reset so this one-shot follows the sound mute, whatever the source was left with
        /// before.
        /// </summary>
        private static void PlayOn(SoundSource source, AudioClipVorbisWrapper clip, string soundName)
        {
            if (clip == null || clip.AudioClip == null)
            {
                Logger.Write("Sound has no clip to play: " + soundName, LogSeverity.Warning);
                return;
            }

            source.IgnoreMute = false;
            source.PlaySound(clip, false);
        }

        /// <summary>
        /// Checks the task once per frame. The loading mark is removed before playing so the source
        /// counts as free again once its sound stops.
        /// </summary>
        private IEnumerator PlayWhenLoaded(SoundSource source, Task<AudioClipVorbisWrapper> loadTask, string soundName)
        {
            while (!loadTask.HasEnded)
            {
                yield return null;
            }

            this.loadingSoundSources.Remove(source);
            PlayOn(source, loadTask.Result, soundName);
        }

        /// <summary>
        /// Iterates over a copy, so sources registering or being removed during a refresh cannot
        /// break the loop.
        /// </summary>
        private void RefreshVolumes()
        {
            this.sources.RemoveAll(s => s == null);
            foreach (var source in this.sources.ToArray())
            {
                source.RefreshVolume();
            }
        }

        // a source that plays nothing and waits for no clip; when all are busy, a new one up to the pool's size,
        // then the one used longest ago
        private SoundSource TakeSoundSource()
        {
            // Created on first use. HideAndDontSave and DontDestroyOnLoad keep it out of the
            // hierarchy and alive across scene loads. Both lists are cleared because any earlier
            // entries belonged to a destroyed pool.
            if (this.poolObject == null)
            {
                this.poolObject = new GameObject("AudioSystemSoundSources");
                this.poolObject.hideFlags = HideFlags.HideAndDontSave;
                Object.DontDestroyOnLoad(this.poolObject);
                this.pooledSoundSources.Clear();
                this.loadingSoundSources.Clear();
            }

            this.pooledSoundSources.RemoveAll(s => s == null);
            foreach (var pooled in this.pooledSoundSources)
            {
                // Takes the first source in list order that is neither playing nor waiting for a
                // clip.
                if (!pooled.IsPlaying && !this.loadingSoundSources.Contains(pooled))
                {
                    return pooled;
                }
            }

            if (this.pooledSoundSources.Count < MaxPooledSoundSources)
            {
                // Named by its index: the fifth source is "SoundSource4". RequireComponent on
                // SoundSourceBase brings in its AudioSource.
                var sourceObject = new GameObject("SoundSource" + this.pooledSoundSources.Count);
                sourceObject.transform.SetParent(this.poolObject.transform);
                var created = sourceObject.AddComponent<SoundSource>();
                this.pooledSoundSources.Add(created);
                return created;
            }

            // Only reached with 16 sources, so the modulo never divides by zero. For example, an
            // index of 16 maps to slot 0, and the post-increment moves it to 1 for next time.
            // Stopping coroutines cancels any pending PlayWhenLoaded, so an old clip cannot start
            // over the new one.
            this.nextPooledSoundSource %= this.pooledSoundSources.Count;
            var reused = this.pooledSoundSources[this.nextPooledSoundSource++];
            reused.StopAllCoroutines();
            this.loadingSoundSources.Remove(reused);
            return reused;
        }
    }
}
