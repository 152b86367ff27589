using System.Collections.Generic;
using Assets.Scripts;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Plays the music and every sound by name. It lives across scene loads; a Jukebox built by a
/// later scene gives way to the one already running. Music crossfades between two sources.
/// </summary>
public class Jukebox : MonoBehaviour
{
    public static Jukebox instance = null;

    public static Jukebox Get()
    {
        if (instance == null)
        {
            instance = FindObjectOfType<Jukebox>();
        }
        return instance;
    }

    const float CrossfadeTime = 1f;

    public AudioClip MirrorRoomTone;

    /// <summary>
    /// The running story's own sounds, parented under this object; PurgeSpecifics drops it.
    /// </summary>
    public SpecificJukebox DioramaJukebox;

    /// <summary>
    /// The music source now playing, and the one that fades out or waits for the next cue.
    /// </summary>
    public AudioSource activeMusicSource;
    public AudioSource inactiveMusicSource;

    public AudioSource EffectSource;
    public AudioSource NarrationSource;
    public AudioSource StingerSource;
    public AudioSource ShutterSource;

    private readonly Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();
    private readonly List<AudioSource> pitchedSources = new List<AudioSource>();

    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
        activeMusicSource = SourceOrNew(activeMusicSource);
        inactiveMusicSource = SourceOrNew(inactiveMusicSource);
        EffectSource = SourceOrNew(EffectSource);
        NarrationSource = SourceOrNew(NarrationSource);
        StingerSource = SourceOrNew(StingerSource);
        ShutterSource = SourceOrNew(ShutterSource);
    }

    /// <summary>
    /// A source the scene left unset is added to this object.
    /// </summary>
    AudioSource SourceOrNew(AudioSource source)
    {
        if (source == null)
        {
            source = gameObject.AddComponent<AudioSource>();
        }
        return source;
    }

    /// <summary>
    /// The clip of that name from Resources, loaded once.
    /// </summary>
    public AudioClip GetClip(string clipName)
    {
        AudioClip clip;
        if (!clips.TryGetValue(clipName, out clip) || clip == null)
        {
            clip = Resources.Load<AudioClip>(clipName);
            clips[clipName] = clip;
        }
        return clip;
    }

    /// <summary>
    /// Crossfades to the clip; null fades the music out. A clip already playing carries on.
    /// </summary>
    public void CueMusic(AudioClip clip, bool loop)
    {
        if (clip != null && activeMusicSource.clip == clip && activeMusicSource.isPlaying)
        {
            activeMusicSource.loop = loop;
            return;
        }
        AudioSource outgoing = activeMusicSource;
        activeMusicSource = inactiveMusicSource;
        inactiveMusicSource = outgoing;
        FadeMusic(outgoing, 0f, CrossfadeTime, true);
        if (clip == null)
        {
            return;
        }
        activeMusicSource.clip = clip;
        activeMusicSource.loop = loop;
        activeMusicSource.volume = 0f;
        activeMusicSource.Play();
        FadeMusic(activeMusicSource, 1f, CrossfadeTime, false);
    }

    /// <summary>
    /// Plays an ending's closing music once.
    /// </summary>
    public void CueEpilogue(string clipName)
    {
        CueMusic(GetClip(clipName), false);
    }

    /// <summary>
    /// Stops the music: at once when instant, else with a fade.
    /// </summary>
    public void KillMusic(bool instant)
    {
        foreach (AudioSource source in new[] { activeMusicSource, inactiveMusicSource })
        {
            if (instant)
            {
                DOTween.Kill(source);
                source.Stop();
            }
            else
            {
                FadeMusic(source, 0f, CrossfadeTime, true);
            }
        }
    }

    void FadeMusic(AudioSource source, float volume, float time, bool stopAtEnd)
    {
        DOTween.Kill(source);
        Tween fade = DOTween.To(() => source.volume, v => source.volume = v, volume, time).SetId(source).SetUpdate(true);
        if (stopAtEnd)
        {
            fade.OnComplete(() => source.Stop());
        }
    }

    /// <summary>
    /// Plays a sound by name. Effects and stingers overlap freely; a narration line replaces the
    /// one before it.
    /// </summary>
    public void Play(string clipName, SoundType type = SoundType.SoundEffect, float volume = 1f)
    {
        AudioClip clip = GetClip(clipName);
        switch (type)
        {
            case SoundType.NarrativeClip:
                NarrationSource.Stop();
                NarrationSource.clip = clip;
                NarrationSource.volume = volume;
                NarrationSource.Play();
                break;
            case SoundType.Stinger:
                StingerSource.PlayOneShot(clip, volume);
                break;
            default:
                EffectSource.PlayOneShot(clip, volume);
                break;
        }
    }

    /// <summary>
    /// Plays a sound at a pitch, on a source of its own so other sounds keep theirs.
    /// </summary>
    public void PlayWithPitch(string clipName, float pitch, float volume = 1f)
    {
        AudioSource source = pitchedSources.Find(s => !s.isPlaying);
        if (source == null)
        {
            source = gameObject.AddComponent<AudioSource>();
            pitchedSources.Add(source);
        }
        source.clip = GetClip(clipName);
        source.pitch = pitch;
        source.volume = volume;
        source.Play();
    }

    /// <summary>
    /// Plays a sound effect after a delay in seconds.
    /// </summary>
    public void PlayIn(string clipName, float delay)
    {
        StartCoroutine(Helpers.CallThisMethodInSeconds(() => Play(clipName), delay));
    }

    /// <summary>
    /// The looping shutter whirr while a photo locks in. Called every frame of the lock, so it
    /// only starts the loop when it is not already running.
    /// </summary>
    public void StartShutterTrack()
    {
        if (ShutterSource.isPlaying)
        {
            return;
        }
        ShutterSource.clip = GetClip("ShutterTrack");
        ShutterSource.loop = true;
        ShutterSource.Play();
    }

    public void StopShutterTrack()
    {
        ShutterSource.Stop();
    }

    /// <summary>
    /// Drops the story's own sounds before another scene takes over.
    /// </summary>
    public void PurgeSpecifics()
    {
        if (DioramaJukebox != null)
        {
            Destroy(DioramaJukebox.gameObject);
        }
        DioramaJukebox = null;
    }
}
