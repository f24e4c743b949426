// Part of the Unity engine stand-in: a sound's name and length, without samples.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        private int mSamples;
        private int mChannels;
        private int mFrequency;

        private AudioClip()
        {
        }

        /// <summary>
        /// Makes a blank clip; length is lengthSamples / frequency seconds.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip clip = new AudioClip();
            clip.name = name;
            clip.mSamples = lengthSamples;
            clip.mChannels = channels;
            clip.mFrequency = frequency;
            return clip;
        }

        public float length => mFrequency > 0 ? (float)mSamples / mFrequency : 0f;

        public int samples => mSamples;

        public int channels => mChannels;

        public int frequency => mFrequency;
    }
}
