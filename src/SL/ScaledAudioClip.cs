/*
 * Plays one clip through its AudioSource at the inspector volume times a scale set at runtime;
 * Play sets the clip and volume before starting, and SetVolumeScale rewrites the source's volume
 * so a change is heard at once.
 */
using UnityEngine;

namespace SL
{
    /// <summary>
    /// A clip played through its AudioSource at its own volume times the scale last set.
    /// </summary>
    [System.Serializable]
    public class ScaledAudioClip
    {
        [SerializeField]
        private AudioSource audioSource;

        [SerializeField]
        private AudioClip clip;

        [SerializeField]
        [Range(0f, 1f)]
        private float volume = 1f;

        private float volumeScale = 1f;

        public bool IsPlaying => audioSource.isPlaying;

        public void Play()
        {
            audioSource.clip = clip;
            // A volume of 0.8 with a scale of 0.5 plays at 0.4.
            audioSource.volume = volume * volumeScale;
            audioSource.Play();
        }

        public void Stop()
        {
            audioSource.Stop();
        }

        public void SetVolumeScale(float scale)
        {
            volumeScale = scale;
            audioSource.volume = volume * volumeScale;
        }
    }
}
