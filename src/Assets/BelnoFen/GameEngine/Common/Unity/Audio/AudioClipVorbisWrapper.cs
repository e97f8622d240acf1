namespace Assets.BelnoFen.GameEngine.Common.Unity.Audio
{
    using System;
    using System.IO;

    using NVorbis;

    using UnityEngine;

    using Object = UnityEngine.Object;

    /// <summary>
    /// An AudioClip decoded from an Ogg Vorbis stream (with NVorbis): all its samples, its channels and frequency.
    /// Dispose unloads the clip.
    /// </summary>
    public sealed class AudioClipVorbisWrapper : IDisposable
    {
        private const int ReadBufferSamples = 4096;

        public AudioClipVorbisWrapper(string name, Stream oggVorbisStream)
        {
            using (var reader = new VorbisReader(oggVorbisStream, false))
            {
                var channels = reader.Channels;
                var frequency = reader.SampleRate;

                var totalSamples = reader.TotalSamples > 0 ? reader.TotalSamples * channels : ReadBufferSamples * channels;
                var data = new float[totalSamples];
                var buffer = new float[ReadBufferSamples * channels];
                var count = 0;
                int read;
                while ((read = reader.ReadSamples(buffer, 0, buffer.Length)) > 0)
                {
                    if (count + read > data.Length)
                    {
                        Array.Resize(ref data, Math.Max(data.Length * 2, count + read));
                    }

                    Array.Copy(buffer, 0, data, count, read);
                    count += read;
                }

                // a stream without samples becomes one silent sample (a clip can't be empty)
                var samplesPerChannel = Math.Max(1, count / channels);
                if (data.Length != samplesPerChannel * channels)
                {
                    Array.Resize(ref data, samplesPerChannel * channels);
                }

                var clip = AudioClip.Create(name, samplesPerChannel, channels, frequency, false);
                clip.SetData(data, 0);
                this.AudioClip = clip;
            }
        }

        public AudioClip AudioClip { get; private set; }

        public static AudioClipVorbisWrapper Decode(string name, byte[] oggVorbisData)
        {
            using (var stream = new MemoryStream(oggVorbisData, false))
            {
                return new AudioClipVorbisWrapper(name, stream);
            }
        }

        public void Dispose()
        {
            var clip = this.AudioClip;
            if (clip == null)
            {
                return;
            }

            this.AudioClip = null;
            Object.Destroy(clip);
        }

        public override string ToString()
        {
            return this.AudioClip != null ? this.AudioClip.name : "(unloaded audio clip)";
        }
    }
}
