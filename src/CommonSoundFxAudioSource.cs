/*
 * Plays one pooled sound effect and keeps its loudness matched to the global effect setting and a
 * per-channel volume until the clip ends, then hands itself back to the pool. Play binds the
 * member to a channel, sets the clip and volume, and starts a coroutine that checks every frame
 * until the source stops playing.
 */
using System.Collections;
using FH.Core.Architecture.Pool;
using SL;
using UnityEngine;

public class CommonSoundFxAudioSource : GeneralPoolMember
{
    [SerializeField]
    private AudioSource audioSource;

    private float currentPlayVolume;

    private SoundFxChannelsManager.ChannelVolume channelVolume;

    public void OnEnable()
    {
        SoundManager.OnAudioSettingChange += SoundManager_OnSoundSettingChange;
    }

    public void OnDisable()
    {
        if (channelVolume != null)
        {
            channelVolume.OnValueChanged -= ChannelVolume_OnValueChanged;
        }

        SoundManager.OnAudioSettingChange -= SoundManager_OnSoundSettingChange;
    }

    private void SoundManager_OnSoundSettingChange()
    {
        audioSource.volume = GetVolume();
    }

    public void Play(AudioClip audioClip, float volume, SoundFxChannel soundFxChannel)
    {
        // A reused pool member may still be hooked to its previous channel, so it is unhooked
        // first to stop that channel's changes from reaching this sound; removing a handler that
        // is not attached has no effect.
        if (channelVolume != null)
        {
            channelVolume.OnValueChanged -= ChannelVolume_OnValueChanged;
        }

        channelVolume = SoundFxChannelsManager.GetChannelVolume(soundFxChannel);
        channelVolume.OnValueChanged += ChannelVolume_OnValueChanged;

        currentPlayVolume = volume;
        audioSource.clip = audioClip;
        audioSource.volume = GetVolume();
        audioSource.Play();
        StartCoroutine(GotoPool());
    }

    private void ChannelVolume_OnValueChanged()
    {
        audioSource.volume = GetVolume();
    }

    private IEnumerator GotoPool()
    {
        while (audioSource.isPlaying)
        {
            yield return null;
        }

        TryReturnToPool();
    }

    private float GetVolume()
    {
        // The volume is the product of three factors: play volume 0.5, effect volume 0.8 and
        // channel scale 0.5 give 0.2, and with no channel yet the scale counts as 1.
        return currentPlayVolume * SoundManager.EffectVolume * (channelVolume == null ? 1f : channelVolume.VolumeScale);
    }
}
