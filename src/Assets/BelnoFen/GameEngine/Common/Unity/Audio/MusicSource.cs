/*
 * Plays music through a single scene-persistent audio source. Each request is wrapped in a
 * MusicQueueItem that loads its clip lazily through a task, and the PlayQueue coroutine plays
 * queued items one after another. Optional fade transitions are applied on the way in and on the
 * way out. Whenever the current track is replaced, paused or stopped while audible, its clip
 * position and the game time are stored per resource in a static dictionary. FindRecent later lets
 * a request for that resource, made within a playlist's SecondsToContinue window, start from the
 * stored position. A track that plays to its end has its record removed, so it starts from the
 * beginning next time.
 */
namespace Assets.BelnoFen.GameEngine.Common.Unity.Audio
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    using Assets.BelnoFen.GameEngine.Common.Extensions;
    using Assets.BelnoFen.GameEngine.Common.Logging;
    using Assets.BelnoFen.GameEngine.Common.Threading;
    using Assets.BelnoFen.GameEngine.Common.Unity.Audio.Translations;
    using Assets.BelnoFen.GameEngine.Common.Unity.Threading;
    using Assets.BelnoFen.GameEngine.Common.Xml.XmlDataObjects.Resources;
    using static Assets.BelnoFen.Scripts.Global;

    using UnityEngine;

    /// <summary>
    /// One queued request: the resource plus its playback settings, together with ownership of the
    /// clip load, which Dispose either unloads or aborts.
    /// </summary>
    public class MusicQueueItem : IDisposable
    {
        public readonly bool IsLoop;

        public readonly XmlMusicResource MusicResource;

        public readonly MusicTranslationMode TranslationMode;

        public readonly float Volume;

        /// <summary>
        /// Null until LoadAudioClip is called and reset to null by Dispose, so a load requested
        /// after Dispose starts over.
        /// </summary>
        private Task<AudioClipVorbisWrapper> loadTask;

        public MusicQueueItem(XmlMusicResource musicResource, MusicTranslationMode translationMode, float volume, bool isLoop)
        {
            this.MusicResource = musicResource;
            this.TranslationMode = translationMode;
            this.Volume = volume;
            this.IsLoop = isLoop;
        }

        /// <summary>
        /// Null until a load has been started and has ended, so callers must wait on the task from
        /// LoadAudioClip before using the clip.
        /// </summary>
        public AudioClipVorbisWrapper AudioClip
        {
            get
            {
                return this.audioClipVorbisWrapper;
            }
        }

        /// <summary>
        /// Start offset in seconds that is written to AudioSource.time when the item starts. It
        /// comes from a stored stop record or from the position saved when playback was
        /// interrupted.
        /// </summary>
        public float FromTime { get; set; }

        private AudioClipVorbisWrapper audioClipVorbisWrapper
        {
            get
            {
                if (this.loadTask == null)
                {
                    return null;
                }

                if (!this.loadTask.HasEnded)
                {
                    return null;
                }

                return this.loadTask.Result;
            }
        }

        public void Dispose()
        {
            if (this.loadTask == null)
            {
                return;
            }

            // A finished load owns a clip that must be released, while an unfinished one is
            // aborted instead.
            var clip = this.audioClipVorbisWrapper;
            if (clip != null)
            {
                // unload audio
                clip.Dispose();
            }
            else
            {
                this.loadTask.Abort();
            }

            this.loadTask = null;
        }

        public Task<AudioClipVorbisWrapper> LoadAudioClip()
        {
            // Repeated calls share one task, so a clip is loaded at most once per item until
            // Dispose.
            if (this.loadTask != null)
            {
                return this.loadTask;
            }

            this.loadTask = AudioLoader.LoadMusicAudioClip(this.MusicResource);

            return this.loadTask;
        }

        public override string ToString()
        {
            return this.MusicResource.LocalPath;
        }
    }

    /// <summary>
    /// Singleton music player. The item at the head of the queue is the one playing, and it is
    /// removed only after it has played through.
    /// </summary>
    public class MusicSource : SoundSourceBase
    {
        public static MusicSource Instance { get; private set; }

        /// <summary>
        /// Created in Awake and returned by GetTranslation for the Fade mode.
        /// </summary>
        public FadeTranslation FadeTranslation;

        private MusicQueueItem currentMusicTrack;

        private readonly List<MusicQueueItem> queue = new List<MusicQueueItem>();

        /// <summary>
        /// True while InitPlayMusicQueueItem runs, which makes IsPlaying report true during a clip
        /// load.
        /// </summary>
        private bool isLoading;

        /// <summary>
        /// Static, so stop records are shared by every instance. Each record is keyed by resource
        /// and overwritten on every save.
        /// </summary>
        private static readonly IDictionary<XmlMusicResource, MusicTrackStopInfo> musicLastPlayTime =
            new Dictionary<XmlMusicResource, MusicTrackStopInfo>();

        public MusicQueueItem CurrentMusicTrack
        {
            get
            {
                return this.currentMusicTrack;
            }

            private set
            {
                // Assigning the same item is ignored. Replacing an item first saves its position,
                // which only happens if the audio is still playing at that moment.
                if (ReferenceEquals(this.currentMusicTrack, value))
                {
                    return;
                }

                if (this.currentMusicTrack != null)
                {
                    this.UpdateMusicTrackStopTime(this.currentMusicTrack);
                }

                this.currentMusicTrack = value;
            }
        }

        public bool IsPlaying
        {
            get
            {
                return this.cachedAudio.isPlaying || this.isLoading;
            }
        }

        /// <summary>
        /// Returns zeros when secondsToContinue is 0, when there is no record, or when the record
        /// is too old. For example, a record made at game time 100 with a stop position of 42.5 s
        /// and a window of 30 gives (100, 42.5) at game time 120, because 20 &lt; 30, and zeros at
        /// game time 135. Callers treat lastPlayedGameTime &gt; 0 as a hit, so a record made at
        /// game time 0 counts as a miss.
        /// </summary>
        public static void FindRecent(XmlMusicResource musicResource, ushort secondsToContinue, out float lastPlayedGameTime, out float trackStopTime)
        {
            lastPlayedGameTime = 0;
            trackStopTime = 0;
            if (secondsToContinue <= 0)
            {
                return;
            }

            MusicTrackStopInfo lastPlayedTrack;
            if (musicLastPlayTime.TryGetValue(musicResource, out lastPlayedTrack))
            {
                if (Time.time - lastPlayedTrack.LastPlayedGameTime < secondsToContinue)
                {
                    lastPlayedGameTime = lastPlayedTrack.LastPlayedGameTime;
                    trackStopTime = lastPlayedTrack.TrackStopTime;
                }
            }
        }

        public override void Pause()
        {
            Logger.Write("Pause music: " + this.CurrentMusicTrack, LogSeverity.Debug);
            // Pausing only applies to audio that is actually playing a tracked item.
            if (!this.cachedAudio.isPlaying || this.CurrentMusicTrack == null)
            {
                return;
            }

            this.IsPaused = true;

            // This also cancels PlayQueue, which ResumeSound starts again later.
            this.StopAllCoroutines();
            this.StartCoroutine(this.PauseCoroutine());
        }

        public void PlayMusic(XmlMusicResource musicResource, AudioQueueMode audioQueueMode, MusicTranslationMode musicTranslationMode, bool isLoop, ushort secondsToContinue)
        {
            Logger.Write(
                string.Format(
                    "Play music: {0}; queue mode: {1}; transition: {2}",
                    musicResource.LocalPath,
                    audioQueueMode,
                    musicTranslationMode),
                LogSeverity.Debug);

            float lastPlayedTrackTime;
            float trackStopTime;
            FindRecent(musicResource, secondsToContinue, out lastPlayedTrackTime, out trackStopTime);

            var musicQueueItem = new MusicQueueItem(musicResource, musicTranslationMode, 1f, isLoop);
            // A hit from FindRecent makes the new item start where the same resource was last
            // interrupted.
            if (lastPlayedTrackTime > 0)
            {
                musicQueueItem.FromTime = trackStopTime;
                Logger.Write(
                    string.Format("Continue playing track: {0} from time {1}", musicResource, trackStopTime),
                    LogSeverity.Debug);   
            }

            switch (audioQueueMode)
            {
                case AudioQueueMode.NoQueue:
                    // NoQueue cancels the running PlayQueue and any fade, then replaces the whole
                    // queue with the new item.
                    this.StopAllCoroutines();
                    // stop current queue
                    Action onComplete = () =>
                        {
                            // This must run before Stop, because clearing CurrentMusicTrack saves
                            // the outgoing track's position only while the audio is still playing.
                            this.OnStopPlaying();
                            this.cachedAudio.Stop();
                            this.IsPaused = false;

                            // clear a queue
                            foreach (var queueItem in this.queue)
                            {
                                queueItem.Dispose();
                            }

                            this.queue.Clear();

                            this.queue.Add(musicQueueItem);
                            this.StartCoroutine(this.PlayQueue());
                        };

                    // If nothing audible is playing, the replacement happens at once.
                    if (!this.cachedAudio.isPlaying || this.CurrentMusicTrack == null)
                    {
                        onComplete();
                        return;
                    }

                    // The fade-out uses the transition mode of the track that is ending, not that
                    // of the new item.
                    var translation = this.GetTranslation(this.CurrentMusicTrack.TranslationMode);
                    if (translation != null)
                    {
                        this.StartCoroutine(
                            CoroutineHelper.ExecuteQueued(
                                () => translation.TranslateOut(this),
                                () => CoroutineHelper.CreateCoroutine(onComplete)));
                    }
                    else
                    {
                        onComplete();
                    }

                    break;

                case AudioQueueMode.PlayNext:
                    // This goes ahead of the playing item, which PlayQueue later removes by
                    // reference, so the new item becomes the next head.
                    this.queue.Insert(0, musicQueueItem);

                    if (this.CurrentMusicTrack == null)
                    {
                        this.StartCoroutine(this.PlayQueue());
                    }

                    break;

                case AudioQueueMode.PlayLast:
                    this.queue.Add(musicQueueItem);

                    if (this.CurrentMusicTrack == null)
                    {
                        this.StartCoroutine(this.PlayQueue());
                    }

                    break;

                default:
                    throw new ArgumentOutOfRangeException("audioQueueMode");
            }
        }

        public override void StopPlaying()
        {
            Logger.Write("Stop playing music: " + this.CurrentMusicTrack, LogSeverity.Debug);

            // With no tracked item there is nothing to fade, so the base stop runs directly.
            if (this.CurrentMusicTrack == null)
            {
                base.StopPlaying();
                return;
            }

            this.IsPaused = false;
            this.StopAllCoroutines();

            var translation = this.GetTranslation(this.CurrentMusicTrack.TranslationMode);
            // A fade-out needs a coroutine, so it is used only while the object is active and the
            // component enabled; otherwise playback stops at once.
            if (translation != null && this.gameObject.activeInHierarchy && this.enabled)
            {
                this.StartCoroutine(
                    CoroutineHelper.ExecuteQueued(
                        () => translation.TranslateOut(this),
                        () => CoroutineHelper.CreateCoroutine(base.StopPlaying)));
            }
            else
            {
                base.StopPlaying();
            }
        }

        /// <summary>
        /// The first instance becomes the singleton that survives scene loads, and later copies
        /// destroy their own game object. Priority 0 is the highest AudioSource priority, so music
        /// is the last to lose a voice, while SoundSource uses 255.
        /// </summary>
        protected override void Awake()
        {
            if (Instance != null)
            {
                Destroy(this.gameObject);
                return;
            }

            Instance = this;
            DontDestroyOnLoad(this.gameObject);

            base.Awake();

            this.FadeTranslation = new FadeTranslation();
            this.VolumeSelf = 1f;

            this.cachedAudio.priority = 0;
        }

        /// <summary>
        /// Saves the current position so that a later resume continues from it.
        /// </summary>
        protected override void OnBeforePause()
        {
            if (this.CurrentMusicTrack != null)
            {
                this.UpdateMusicTrackStopTime(this.CurrentMusicTrack);
            }
        }

        protected override void OnStopPlaying()
        {
            this.CurrentMusicTrack = null;
        }

        /// <summary>
        /// Final volume is the own volume scaled by the global music volume; for example, 0.8 × 0.5
        /// gives 0.4.
        /// </summary>
        protected override float RefreshFinalVolume()
        {
            var volume = this.VolumeSelf * AudioSystem.Instance.VolumeMusic;
            this.cachedAudio.volume = volume;
            return volume;
        }

        /// <summary>
        /// Restarts PlayQueue on the head item. Its FromTime was saved at pause, and its clip is
        /// already loaded, so playback continues where it paused.
        /// </summary>
        protected override void ResumeSound()
        {
            if (this.queue.Count <= 0)
            {
                return;
            }

            this.StopAllCoroutines();
            this.StartCoroutine(this.PlayQueue());
        }

        /// <summary>
        /// Null means the change happens without a transition. Unknown modes throw.
        /// </summary>
        private FadeTranslation GetTranslation(MusicTranslationMode translationMode)
        {
            switch (translationMode)
            {
                case MusicTranslationMode.NoTranslation:
                    return null;

                case MusicTranslationMode.Fade:
                    return this.FadeTranslation;

                default:
                    throw new ArgumentOutOfRangeException("translationMode");
            }
        }

        /// <summary>
        /// Detaches the previous clip, waits frame by frame until the item's clip has loaded, then
        /// starts it at FromTime with the item's loop flag. With a fade, it starts at volume 0 and
        /// fades in; otherwise it starts at the final volume.
        /// </summary>
        private IEnumerator<WaitForEndOfFrame> InitPlayMusicQueueItem(MusicQueueItem musicQueueItem)
        {
            Logger.Write("PlayMusicSimple(): " + musicQueueItem, LogSeverity.Debug);

            var audio = this.cachedAudio;
            if (audio.clip != null)
            {
                // Clearing the current item here saves its position if the audio is still playing.
                this.CurrentMusicTrack = null;
                this.currentClip = null;
                audio.clip = null;
                DestroyImmediate(audio.clip);
            }

            this.VolumeSelf = musicQueueItem.Volume;

            if (musicQueueItem.AudioClip == null)
            {
                var loadTask = musicQueueItem.LoadAudioClip();
                while (!loadTask.HasEnded)
                {
                    yield return Wait.ForEndOfFrame;
                }
            }

            // Set only after loading has finished, so the setter sees the new item only once its
            // clip is ready.
            this.CurrentMusicTrack = musicQueueItem;

            this.currentClip = musicQueueItem.AudioClip;
            audio.clip = this.currentClip.AudioClip;
            audio.time = musicQueueItem.FromTime;
            audio.loop = musicQueueItem.IsLoop;

            var translation = this.GetTranslation(musicQueueItem.TranslationMode);

            if (translation != null)
            {
                audio.volume = 0;
                this.StartCoroutine(translation.TranslateIn(this));
            }
            else
            {
                audio.volume = this.VolumeFinal;
            }

            audio.Play();
        }

        void OnDestroy()
        {
        }

        private IEnumerator PauseCoroutine()
        {
            // The position is saved by OnBeforePause before the audio pauses, while it is still
            // playing.
            Action completePause = () =>
                {
                    this.OnBeforePause();
                    this.cachedAudio.Pause();
                };

            // A local copy is kept because CurrentMusicTrack may change while the fade-out runs.
            var currentMusicTrack = this.CurrentMusicTrack;
            var translation = this.GetTranslation(currentMusicTrack.TranslationMode);
            if (translation != null)
            {
                var coroutine = CoroutineHelper.ExecuteQueued(
                        () => translation.TranslateOut(this),
                        () => CoroutineHelper.CreateCoroutine(completePause));
                var waiter = Wait.ForEndOfFrame;
                // The queued fade-then-pause coroutine is stepped by hand, once per end of frame.
                while (coroutine.MoveNext())
                {
                    yield return waiter;
                }

                this.UpdateMusicTrackStopTime(currentMusicTrack);
            }
            else
            {
                completePause();
            }
        }

        private IEnumerator PlayQueue()
        {
            // Runs until the queue is empty, timing each item by its clip length in real seconds
            // rather than by the audio's state.
            this.IsPaused = false;

            while (this.queue.Count > 0)
            {
                // While music is muted, the next item waits in 0.1 s real-time steps before it
                // starts.
                while (AudioSystem.Instance.MuteMusic)
                {
                    yield return Wait.ForRealSeconds(this, 0.1f);
                }

                var musicQueueItem = this.queue[0];

                this.isLoading = true;
                yield return this.StartCoroutine(this.InitPlayMusicQueueItem(musicQueueItem));
                this.isLoading = false;

                var audioClipLength = musicQueueItem.AudioClip.AudioClip.length;

                // A looping item never leaves this loop. The queue only moves on when the
                // coroutine is stopped by PlayMusic with NoQueue, Pause or StopPlaying.
                if (musicQueueItem.IsLoop)
                {
                    // loop
                    while (true)
                    {
                        yield return Wait.ForRealSeconds(this, audioClipLength);
                    }
                }

                var translation = this.GetTranslation(musicQueueItem.TranslationMode);

                // The fade-out is timed to end with the clip; for example, a 120 s clip with a 2 s
                // fade waits 118 s, starts the fade, then waits 2 s. A clip shorter than the fade
                // is simply waited out.
                if (translation != null && audioClipLength >= translation.FadeLengthSeconds)
                {
                    // with translation
                    yield return Wait.ForRealSeconds(this, audioClipLength - translation.FadeLengthSeconds);

                    this.StartCoroutine(translation.TranslateOut(this));
                    yield return Wait.ForRealSeconds(this, translation.FadeLengthSeconds);
                }
                else
                {
                    // wait
                    yield return Wait.ForRealSeconds(this, audioClipLength);
                }

                Logger.Write("Track completed: " + musicQueueItem.MusicResource, LogSeverity.Debug);

                // Any position saved by clearing the item is dropped right after, so a track that
                // has played through starts from the beginning next time.
                this.CurrentMusicTrack = null;
                this.RemoveMusicTrackStopTime(musicQueueItem.MusicResource);

                // The item is removed by reference rather than by index, because PlayNext may have
                // inserted another item ahead of it.
                if (this.queue.Contains(musicQueueItem))
                {
                    this.queue.Remove(musicQueueItem);
                    musicQueueItem.Dispose();
                }
            }
        }

        private void RemoveMusicTrackStopTime(XmlMusicResource musicTrack)
        {
            if (musicTrack == null)
            {
                return;
            }

            musicLastPlayTime.RemoveIfContains(musicTrack);
            Logger.Write("Removed last playing music info for: " + musicTrack.FullPath, LogSeverity.Debug);
        }

        private void UpdateMusicTrackStopTime(MusicQueueItem musicTrack)
        {
            if (musicTrack == null)
            {
                return;
            }

            // Stopped or paused audio does not overwrite an existing record. The record stores the
            // scaled game time (Time.time) together with the clip position.
            if (!this.cachedAudio.isPlaying)
            {
                return;
            }

            var musicPlayTime = this.cachedAudio.time;
            musicTrack.FromTime = musicPlayTime;
            musicLastPlayTime[musicTrack.MusicResource] = new MusicTrackStopInfo(Time.time, musicPlayTime);

            Logger.Write(
                "Updated last playing music for: " + musicTrack.MusicResource.FullPath + " at playTime: " + musicPlayTime,
                LogSeverity.Debug);
        }
    }
}
