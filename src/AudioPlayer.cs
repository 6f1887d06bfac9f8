/*
 * Plays sound effects and music through two AudioSources on a persistent singleton, created from
 * the Resources prefab on first use. Clips are loaded by name from Resources/Sounds and cached.
 * Effects can overlap through PlayOneShot. Music plays one clip at a time and is paused by setting
 * its pitch to 0.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioPlayer : MonoBehaviour
{
    private static AudioPlayer sInstance = null;
    public static AudioPlayer Instance
    {
        get
        {
            // No instance is created once the game is quitting, so callers then receive null.
            if (sInstance == null && !GameManager.IsQuit)
            {
                GameObject obj = Instantiate(Resources.Load("Prefabs/AudioPlayer")) as GameObject;
                obj.name = "AudioPlayer";
                sInstance = obj.GetComponent<AudioPlayer>();
            }
            
            return sInstance;
        }
    }

    public AudioSource SoundAudioSource;
    public AudioSource MusicAudioSource;

    public float PlaybackSpeed { set { SoundAudioSource.pitch = value; } }

    void Awake()
    {
        // Any later copy destroys itself, so the first instance stays the only one.
        if (sInstance != null && sInstance != this)
        {
            Destroy(gameObject);
            return;
        }
        
        sInstance = this;
        DontDestroyOnLoad (gameObject);

        mAudioClips = new Dictionary<string, AudioClip> ();
        mAudioClips.Add ("button", (Resources.Load ("Sounds/button")) as AudioClip);
        mAudioClips.Add("tap water", (Resources.Load("Sounds/tap water")) as AudioClip);
    }

    public void PlayAudio (string audioClipName)
    {
        PlaybackSpeed = 1.0f;

        AudioClip clip = null;
        mAudioClips.TryGetValue (audioClipName, out clip);

        // On a cache miss the clip is loaded and stored. A failed load stores null, so the next
        // call tries the load again.
        if (clip == null) {
            clip = (Resources.Load ("Sounds/" + audioClipName)) as AudioClip;
            mAudioClips[audioClipName] = clip;
        }

        SoundAudioSource.PlayOneShot (clip);
    }

    public void PlayMusic (string audioClipName, bool loop)
    {
        MusicAudioSource.pitch = 1.0f;
        
        // While music plays, a new request only restores normal pitch, which undoes PauseMusic,
        // and it leaves the current clip in place.
        if (MusicAudioSource.isPlaying) { return; }

        AudioClip clip = null;
        mAudioClips.TryGetValue (audioClipName, out clip);

        if (clip == null) {
            clip = (Resources.Load ("Sounds/" + audioClipName)) as AudioClip;
            mAudioClips[audioClipName] = clip;
        }

        MusicAudioSource.clip = clip;
        MusicAudioSource.loop = loop;
        MusicAudioSource.Play ();
    }

    public void PauseMusic (bool pause)
    {
        if (pause) MusicAudioSource.pitch = 0.0f;
        else MusicAudioSource.pitch = 1.0f;
    }

    public void StopMusic ()
    {
        MusicAudioSource.Stop ();
        MusicAudioSource.clip = null;
    }

    private Dictionary<string, AudioClip> mAudioClips;
}
