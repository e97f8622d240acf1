// Stand-in for UnityEngine.AudioClip, written for this project (Dinocide scripts on .NET); not Unity's code.
// Holds a sound's interleaved float samples with its channel count and frequency; nothing is sent to a sound card.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Keeps a clip's interleaved samples in an array of samples times channels, and GetData and
    /// SetData copy them out and in from a per-channel sample offset. Create ignores its stream
    /// argument; in Unity that argument makes a streamed clip.
    /// </summary>
    public sealed class AudioClip : Object
    {
        private readonly float[] data;

        private AudioClip(string name, int lengthSamples, int channels, int frequency)
        {
            this.name = name;
            this.samples = lengthSamples;
            this.channels = channels;
            this.frequency = frequency;
            this.data = new float[lengthSamples * channels];
        }

        public int channels { get; private set; }

        public int frequency { get; private set; }

        public float length
        {
            get { return this.frequency > 0 ? this.samples / (float)this.frequency : 0f; }
        }

        public int samples { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            if (lengthSamples <= 0)
            {
                throw new ArgumentException("Length of created clip must be larger than 0", "lengthSamples");
            }

            if (channels <= 0)
            {
                throw new ArgumentException("Number of channels in created clip must be greater than 0", "channels");
            }

            if (frequency <= 0)
            {
                throw new ArgumentException("Frequency in created clip must be greater than 0", "frequency");
            }

            return new AudioClip(name, lengthSamples, channels, frequency);
        }

        // offsetSamples counts samples of one channel, data is interleaved; returns false when nothing fits
        public bool GetData(float[] data, int offsetSamples)
        {
            if (data == null || offsetSamples < 0 || offsetSamples >= this.samples)
            {
                return false;
            }

            var start = offsetSamples * this.channels;
            var count = Math.Min(data.Length, this.data.Length - start);
            Array.Copy(this.data, start, data, 0, count);
            return true;
        }

        public bool SetData(float[] data, int offsetSamples)
        {
            if (data == null || offsetSamples < 0 || offsetSamples >= this.samples)
            {
                return false;
            }

            var start = offsetSamples * this.channels;
            var count = Math.Min(data.Length, this.data.Length - start);
            Array.Copy(data, 0, this.data, start, count);
            return true;
        }
    }
}
