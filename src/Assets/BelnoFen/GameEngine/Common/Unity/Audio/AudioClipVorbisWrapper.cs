/*
 * Decodes a whole Ogg Vorbis stream into interleaved float samples in the constructor, then turns
 * them into a Unity AudioClip on first read of AudioClip, dropping the sample array once the clip
 * holds the data. Decode wraps a byte array in a read-only stream for the constructor; Dispose
 * drops the samples and destroys any clip made.
 */
namespace Assets.BelnoFen.GameEngine.Common.Unity.Audio
{
    using System;
    using System.IO;

    using NVorbis;

    using UnityEngine;

    using Object = UnityEngine.Object;

    /// <summary>
    /// The stream may be decoded in the background; the clip is made when first asked for, on the main thread.
    /// </summary>
    public sealed class AudioClipVorbisWrapper : IDisposable
    {
        private const int ReadBufferSamples = 4096;

        private readonly string name;

        private float[] samples;

        private int channels;

        private int frequency;

        private AudioClip audioClip;

        public AudioClipVorbisWrapper(string name, Stream oggVorbisStream)
        {
            this.name = name;
            using (var reader = new VorbisReader(oggVorbisStream, false))
            {
                var channels = reader.Channels;
                var frequency = reader.SampleRate;

                // A known length is frames times channels, e.g. 1000 stereo frames size the array
                // to 2000 floats; an unknown length starts with one buffer's worth and grows.
                var totalSamples = reader.TotalSamples > 0 ? reader.TotalSamples * channels : ReadBufferSamples * channels;
                var data = new float[totalSamples];
                var buffer = new float[ReadBufferSamples * channels];
                var count = 0;
                int read;
                while ((read = reader.ReadSamples(buffer, 0, buffer.Length)) > 0)
                {
                    if (count + read > data.Length)
                    {
                        // Growth at least doubles the array and always fits the pending read.
                        Array.Resize(ref data, Math.Max(data.Length * 2, count + read));
                    }

                    Array.Copy(buffer, 0, data, count, read);
                    count += read;
                }

                // a stream without samples becomes one silent sample (a clip can't be empty)
                var samplesPerChannel = Math.Max(1, count / channels);
                // The array is cut to whole frames: stereo with 9 floats read keeps 8; nothing
                // read keeps one zeroed frame, 2 floats for stereo.
                if (data.Length != samplesPerChannel * channels)
                {
                    Array.Resize(ref data, samplesPerChannel * channels);
                }

                this.samples = data;
                this.channels = channels;
                this.frequency = frequency;
            }
        }

        public AudioClip AudioClip
        {
            get
            {
                if (this.audioClip == null && this.samples != null)
                {
                    // Length is in frames, hence the division by channels; the clip is made once,
                    // after which samples is null and later reads return the same clip.
                    this.audioClip = AudioClip.Create(this.name, this.samples.Length / this.channels, this.channels, this.frequency, false);
                    this.audioClip.SetData(this.samples, 0);
                    this.samples = null;
                }

                return this.audioClip;
            }
        }

        public static AudioClipVorbisWrapper Decode(string name, byte[] oggVorbisData)
        {
            // The constructor reads the whole stream before it returns, so the stream can be
            // disposed as soon as the wrapper exists.
            using (var stream = new MemoryStream(oggVorbisData, false))
            {
                return new AudioClipVorbisWrapper(name, stream);
            }
        }

        public void Dispose()
        {
            // After Dispose both fields are null, so AudioClip returns null from then on.
            var clip = this.audioClip;
            this.samples = null;
            if (clip == null)
            {
                return;
            }

            this.audioClip = null;
            Object.Destroy(clip);
        }
    }
}
