/*
 * Plays music, one-shot sounds and a looping auxiliary sound through three AudioSources, reached
 * via a static Instance that Awake assigns. Volume is all or nothing: a source is at 1 when its
 * Settings toggle is on and Mute has not been called, and at 0 otherwise. It is recomputed on
 * Mute, Unmute and each settings change.
 */
using UnityEngine;

public class AudioPlayer : MonoBehaviour
{
    [SerializeField]
    private AudioSource mMusicSource;
    [SerializeField]
    private AudioSource mSoundSource;
    [SerializeField]
    private AudioSource mAuxSoundSource;

    private bool mIsMute;

    public static AudioPlayer Instance
    {
        get { return smInstance; }
    }

    public void Mute()
    {
        mIsMute = true;
        UpdateVolume();
    }

    public void Unmute()
    {
        mIsMute = false;
        UpdateVolume();
    }

    public void PlaySound(AudioClip[] audio)
    {
        mSoundSource.PlayOneShot(GetRandomClip(audio));
    }

    public void PlaySound(AudioClip audio)
    {
        mSoundSource.PlayOneShot(audio);
    }

    public void PlayAuxSound(AudioClip audio)
    {
        mAuxSoundSource.clip = audio;
        // The aux clip loops until StopAuxSound is called.
        mAuxSoundSource.loop = true;
        mAuxSoundSource.Play();
    }

    public void StopAuxSound()
    {
        mAuxSoundSource.Stop();
    }

    public void PlayMusic(AudioClip[] audio, PlayMode playMode)
    {
        PlayMusic(GetRandomClip(audio), playMode);
    }

    public void PlayMusic(AudioClip audio, PlayMode playMode)
    {
        mMusicSource.clip = audio;
        // Any mode other than Looped plays the clip once.
        mMusicSource.loop = playMode == PlayMode.Looped;
        mMusicSource.Play();
    }

    private AudioClip GetRandomClip(AudioClip[] audio)
    {
        // The integer Random.Range excludes its upper bound, so the index is 0 to Length-1; an
        // empty array gives 0 and the lookup throws.
        int index = Random.Range(0, audio.Length);
        return audio[index];
    }

    private void Awake()
    {
        smInstance = this;
        Settings.OnSettingsChanged += OnSettingsChanged;
        UpdateVolume();
    }

    private void OnDestroy()
    {
        Settings.OnSettingsChanged -= OnSettingsChanged;
    }

    private void OnSettingsChanged()
    {
        UpdateVolume();
    }

    private void UpdateVolume()
    {
        // The music and sound volumes depend on different Settings toggles; the aux source shares
        // the sound toggle.
        mMusicSource.volume = Settings.IsMusicEnabled && !mIsMute ? 1f : 0f;
        mSoundSource.volume = Settings.IsSoundEnabled && !mIsMute ? 1f : 0f;
        mAuxSoundSource.volume = Settings.IsSoundEnabled && !mIsMute ? 1f : 0f;
    }

    private static AudioPlayer smInstance;
}
