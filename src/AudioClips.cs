/*
 * A serialized asset that groups the game's clips, mostly as arrays so players can pick one at
 * random; Steps is a single clip. AppInit.InitGlobalSettings assigns the static Instance at
 * startup.
 */
using UnityEngine;

[CreateAssetMenu]
public class AudioClips : ScriptableObject
{
    public AudioClip[] Music;

    public AudioClip[] WinMusic;

    public AudioClip[] DeathMusic;

    public AudioClip[] Jump;

    public AudioClip[] Grounding;

    public AudioClip[] Death;

    public AudioClip[] JumpVoice;

    public AudioClip[] DeathVoice;

    public AudioClip Steps;

    public AudioClip[] LevelWin;

    public AudioClip[] JumpingBall;

    public AudioClip[] CannonShot;

    public AudioClip[] LevelUp;

    public AudioClip[] ButtonPress;

    public static AudioClips Instance;
}
