/*
 * Loads Ogg Vorbis audio files into AudioClipVorbisWrapper objects through tasks, on a background
 * thread when client threading exists and inline otherwise. Sound tasks are cached by file path,
 * case-insensitively, under a lock so each path is loaded once until UnloadSounds clears the
 * cache; music tasks are made afresh on each call. Each failure, a missing resource, a missing
 * file or a read or decode error, is logged and becomes a task whose result is null.
 */
namespace Assets.BelnoFen.GameEngine.Common.Unity.Audio
{
    using System;
    using System.Collections.Generic;

    using Assets.BelnoFen.GameEngine.Common.Logging;
    using Assets.BelnoFen.GameEngine.Common.Threading;
    using Assets.BelnoFen.GameEngine.Common.Xml.XmlDataObjects.Resources;
    using Assets.BelnoFen.Scripts.Utilities;
    using static Assets.BelnoFen.Scripts.Global;

    public static class AudioLoader
    {
        private static readonly Dictionary<string, Task<AudioClipVorbisWrapper>> soundTasks =
            new Dictionary<string, Task<AudioClipVorbisWrapper>>(StringComparer.OrdinalIgnoreCase);

        public static Task<AudioClipVorbisWrapper> LoadAudioClip<TSoundEnum>(TSoundEnum sound)
            where TSoundEnum : struct
        {
            // When SpecialAudioLoader gives no resource, the call still returns a task, one whose
            // result will be null.
            var soundResource = SpecialAudioLoader.Load(sound);
            if (soundResource == null)
            {
                Logger.Write("No sound file for: " + typeof(TSoundEnum).Name + "." + sound, LogSeverity.Warning);
                return StartLoading(() => null);
            }

            return LoadSoundAudioClip(soundResource);
        }

        public static Task<AudioClipVorbisWrapper> LoadMusicAudioClip(XmlMusicResource musicResource)
        {
            // The path is read now, before the task runs, so the lambda captures only the string.
            var path = musicResource.LocalPath;
            return StartLoading(() => LoadFile(path));
        }

        public static Task<AudioClipVorbisWrapper> LoadSoundAudioClip(XmlSoundResource soundResource)
        {
            var path = soundResource.LocalPath;
            lock (soundTasks)
            {
                Task<AudioClipVorbisWrapper> task;
                if (!soundTasks.TryGetValue(path, out task))
                {
                    // The task is stored inside the lock, so concurrent requests for the same path
                    // share one load.
                    task = StartLoading(() => LoadFile(path));
                    soundTasks.Add(path, task);
                }

                return task;
            }
        }

        public static AudioClipVorbisWrapper LoadFile(string path)
        {
            try
            {
                var fileSystem = FileSystemProvider;
                var file = fileSystem.GetFile(path);
                if (file == null)
                {
                    Logger.Write("Audio file not found: " + path, LogSeverity.Error);
                    return null;
                }

                var data = fileSystem.LoadFileBytes(file);
                // The clip takes the file's name without extension.
                return AudioClipVorbisWrapper.Decode(file.NameWithoutExtension, data);
            }
            catch (Exception ex)
            {
                Logger.Write("Audio file can't be loaded: " + path + ": " + ex.Message, LogSeverity.Error);
                return null;
            }
        }

        public static void UnloadSounds()
        {
            lock (soundTasks)
            {
                foreach (var task in soundTasks.Values)
                {
                    // Unfinished loads are aborted rather than awaited; finished ones release
                    // their clip through Dispose, and a null result is skipped.
                    if (!task.HasEnded)
                    {
                        task.Abort();
                        continue;
                    }

                    var clip = task.Result;
                    if (clip != null)
                    {
                        clip.Dispose();
                    }
                }

                soundTasks.Clear();
            }
        }

        // runs in the background where the client threads run, else at once
        private static Task<AudioClipVorbisWrapper> StartLoading(Func<AudioClipVorbisWrapper> load)
        {
            var task = new Task<AudioClipVorbisWrapper>(load, false);
            var threads = ClientThreading.Static;
            // Forcing single-thread debugging takes the inline path too; inline, the task has
            // ended by the time it is returned.
            if (threads == null || DebugForceSingleThread)
            {
                task.DoInternal();
            }
            else
            {
                threads.ExecuteInBackground(() => { task.DoInternal(); });
            }

            return task;
        }
    }
}
