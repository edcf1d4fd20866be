using System;
using System.Collections.Generic;

namespace SL
{
    public enum SoundFxChannel
    {
        Common
    }

    /// <summary>
    /// One volume scale per sound effect channel.
    /// </summary>
    public static class SoundFxChannelsManager
    {
        public class ChannelVolume
        {
            private float volumeScale = 1f;

            public event Action OnValueChanged;

            public float VolumeScale
            {
                get { return volumeScale; }
                set
                {
                    volumeScale = value;
                    OnValueChanged?.Invoke();
                }
            }
        }

        private static Dictionary<SoundFxChannel, ChannelVolume> channelVolumes = new Dictionary<SoundFxChannel, ChannelVolume>();

        public static ChannelVolume GetChannelVolume(SoundFxChannel channel)
        {
            if (!channelVolumes.TryGetValue(channel, out ChannelVolume channelVolume))
            {
                channelVolume = new ChannelVolume();
                channelVolumes.Add(channel, channelVolume);
            }

            return channelVolume;
        }
    }
}
