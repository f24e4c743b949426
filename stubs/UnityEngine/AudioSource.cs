// Part of the Unity engine stand-in: an audio source; one-shot sounds are printed, nothing is heard.
using System;

namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        private AudioClip mClip;
        private bool mIsLooping;
        private float mVolume = 1f;
        private bool mIsMuted;
        private bool mIsPlaying;

        public AudioClip clip
        {
            get { return mClip; }
            set { mClip = value; }
        }

        public bool loop
        {
            get { return mIsLooping; }
            set { mIsLooping = value; }
        }

        /// <summary>
        /// Clamped to 0..1.
        /// </summary>
        public float volume
        {
            get { return mVolume; }
            set { mVolume = Mathf.Clamp01(value); }
        }

        public bool mute
        {
            get { return mIsMuted; }
            set { mIsMuted = value; }
        }

        /// <summary>
        /// True from Play until Stop or Pause (clips never run out here).
        /// </summary>
        public bool isPlaying => mIsPlaying;

        public void Play()
        {
            mIsPlaying = mClip != null;
        }

        public void Stop()
        {
            mIsPlaying = false;
        }

        public void Pause()
        {
            mIsPlaying = false;
        }

        public void PlayOneShot(AudioClip clip)
        {
            PlayOneShot(clip, 1f);
        }

        /// <summary>
        /// Prints "[Audio] clip name" when this source's volume is above 0.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip is null || mVolume <= 0f)
            {
                return;
            }

            Console.Out.WriteLine("[Audio] " + clip.name);
        }

        internal override void OnLeftActiveScene()
        {
            mIsPlaying = false;
        }

        internal override void OnCloned()
        {
            mIsPlaying = false;
        }
    }
}
