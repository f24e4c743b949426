// Part of the Unity engine stand-in: sounds, and an audio source that prints one-shot sounds.
using System;

namespace UnityEngine;

public sealed class AudioClip : Object
{
    /// <summary>
    /// Only the name is kept in this stub, unlike Unity, whose clip gets its samples, channels and
    /// frequency from these arguments.
    /// </summary>
    public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) => new AudioClip { name = name };
}

public sealed class AudioSource : Behaviour
{
    private float mVolume = 1f;

    public AudioClip clip { get; set; }

    public bool loop { get; set; }

    public float volume
    {
        get { return mVolume; }
        set { mVolume = Mathf.Clamp01(value); }
    }

    public bool isPlaying { get; private set; }

    public void Play() => isPlaying = clip != null;

    public void Stop() => isPlaying = false;

    public void PlayOneShot(AudioClip clip)
    {
        if (!(clip is null) && mVolume > 0f)
        {
            Console.Out.WriteLine("[Audio] " + clip.name);
        }
    }

    internal override void OnLeftActiveScene() => isPlaying = false;

    internal override void OnCloned() => isPlaying = false;
}
