/*
 * Keeps one background music source alive across scene loads and crossfades it with temporary
 * clips. A temporary request queues a clip and, if none is running, starts a coroutine. The
 * coroutine plays all queued clips, fades the main track out while fading them in, waits until
 * none plays or a stop is forced, fades back and clears them. Main and temporary volumes are
 * recomputed from a shared volumeScale whenever it, the max volume or the global music setting
 * changes.
 */
using System.Collections;
using System.Collections.Generic;
using GD;
using SL;
using UnityEngine;

public class LifeTimeMusic : MonoBehaviour
{
    [SerializeField]
    [Range(0f, 1f)]
    private float maxVolume = 1f;

    [Space]
    [SerializeField]
    [Range(0.1f, 2f)]
    private float startTransitionTime = .5f;

    [SerializeField]
    [Range(0.1f, 2f)]
    private float finishTransitionTime = .5f;

    [SerializeField]
    private bool setVolumeEveryFrame;

    private AudioSource audioSource;

    /// <summary>
    /// This is the fraction of the main track's volume, 1 when no temporary music is audible;
    /// temporary clips get the complementary share.
    /// </summary>
    private float volumeScale = 1f;

    private bool isPlayingTemporaryMusic;

    /// <summary>
    /// The flag only breaks the wait loop; the fade back to the main track still runs before the
    /// clips are stopped.
    /// </summary>
    private bool forceStopTemporaryMusic;

    private float temporaryVolumeScale = 1f;

    private List<ScaledAudioClip> temporaryMusic = new List<ScaledAudioClip>();

    public static LifeTimeMusic Instance
    {
        get;
        set;
    }

    public float MaxVolume
    {
        get
        {
            return maxVolume;
        }
        set
        {
            maxVolume = value;
            SetAllPlayingAudioSourcesVolume();
        }
    }

    public void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            audioSource = GetComponent<AudioSource>();

            SetAllPlayingAudioSourcesVolume();
            SoundManager.OnAudioSettingChange += SoundManager_OnAudioSettingChange;

            DontDestroyOnLoad(gameObject);
        }
        else
        {
            // A second copy is removed at once, so only the first instance plays and stays
            // subscribed to setting changes.
            DestroyImmediate(gameObject);
        }
    }

    public void OnEnable()
    {
        // Re-enabling drops any temporary clips and restarts the main track at full scale.
        ClearTemporaryMusic();
        audioSource.Play();
        volumeScale = 1f;
        SetAllPlayingAudioSourcesVolume();
    }

    public void Update()
    {
        if (setVolumeEveryFrame)
        {
            SetAllPlayingAudioSourcesVolume();
        }
    }

    public void StopTemporaryMusic()
    {
        forceStopTemporaryMusic = true;
    }

    public void PlayTemporaryMusic(ScaledAudioClip scaledAudioClip)
    {
        temporaryMusic.Add(scaledAudioClip);
        // A clip added while temporary music is already running joins at the current crossfade
        // level and can extend the wait, since the loop waits while any clip is still playing.
        if (isPlayingTemporaryMusic)
        {
            scaledAudioClip.SetVolumeScale(temporaryVolumeScale);
            scaledAudioClip.Play();
        }
        else
        {
            StartCoroutine(PlayTemporaryMusicCoroutine());
        }
    }

    private IEnumerator PlayTemporaryMusicCoroutine()
    {
        isPlayingTemporaryMusic = true;
        // The flag is reset here so that a stop request made before this run does not end it
        // early.
        forceStopTemporaryMusic = false;
        PlayAllTemporaryMusic();

        yield return StartCoroutine(
            CoroutineHelper.DoFor(
                p => Transit(p, false), 
                startTransitionTime)
        );

        while (IsAnyTemporaryMusicPlaying())
        {
            if (forceStopTemporaryMusic)
            {
                break;
            }

            yield return null;
        }

        yield return StartCoroutine(
            CoroutineHelper.DoFor(
                p => Transit(p, true), 
                finishTransitionTime)
        );

        ClearTemporaryMusic();
    }

    private void ClearTemporaryMusic()
    {
        StopAllTemporaryMusic();
        temporaryMusic.Clear();
        isPlayingTemporaryMusic = false;
    }

    private void Transit(float progress, bool inverse)
    {
        // Example with music volume 0.8 and max volume 1: during the fade-out at progress 0.75,
        // volumeScale is 0.25, so the main track plays at 0.2 and the temporary clips get scale
        // 0.6. The inverse pass mirrors this when fading back.
        volumeScale = inverse ? progress : (1 - progress);
        temporaryVolumeScale = GetTemporaryMusicVolumeScale();
        SetAllPlayingAudioSourcesVolume();
        SetVolumeScaleAllTemporaryMusic(temporaryVolumeScale);
    }

    private void SoundManager_OnAudioSettingChange()
    {
        SetAllPlayingAudioSourcesVolume();
    }

    private float GetVolume()
    {
        return MaxVolume * SoundManager.MusicVolume * volumeScale;
    }

    private float GetTemporaryMusicVolumeScale()
    {
        return (1 - volumeScale) * SoundManager.MusicVolume;
    }

    private void PlayAllTemporaryMusic()
    {
        foreach (var music in temporaryMusic)
        {
            music.Play();
        }
    }

    private void StopAllTemporaryMusic()
    {
        foreach (var music in temporaryMusic)
        {
            music.Stop();
        }
    }

    private void SetVolumeScaleAllTemporaryMusic(float volume)
    {
        foreach (var music in temporaryMusic)
        {
            music.SetVolumeScale(volume);
        }
    }

    private bool IsAnyTemporaryMusicPlaying()
    {
        foreach (var music in temporaryMusic)
        {
            if (music.IsPlaying)
            {
                return true;
            }
        }

        return false;
    }

    private void SetAllPlayingAudioSourcesVolume()
    {
        audioSource.volume = GetVolume();
        foreach (var music in temporaryMusic)
        {
            music.SetVolumeScale(GetTemporaryMusicVolumeScale());
        }
    }
}
