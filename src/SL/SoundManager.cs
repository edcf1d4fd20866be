using System;

namespace SL
{
    /// <summary>
    /// The volumes that music and sound effects play at. Nothing else lowers them here, so what is
    /// heard is the scale in force.
    /// </summary>
    public static class SoundManager
    {
        private static float musicVolumeScale = 1f;

        private static float effectVolumeScale = 1f;

        public static event Action OnAudioSettingChange;

        public static float MusicVolume => musicVolumeScale;

        public static float EffectVolume => effectVolumeScale;

        public static float MusicVolumeScale
        {
            get { return musicVolumeScale; }
            set
            {
                musicVolumeScale = value;
                OnAudioSettingChange?.Invoke();
            }
        }

        public static float EffectVolumeScale
        {
            get { return effectVolumeScale; }
            set
            {
                effectVolumeScale = value;
                OnAudioSettingChange?.Invoke();
            }
        }
    }
}
