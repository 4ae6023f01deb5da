/*
 * Reads and sets the device wave-out volume through native calls and mirrors it into the Volume
 * value under ControlPanel\Volume in the current user's registry. Reads keep only the low 16 bits
 * of the device volume. Writes put the level in the low 16 bits and set the high 16 bits to
 * 0xFFFF. The percent methods scale against HostConfiguration.VolumeMax.
 */
using System;
using Microsoft.Win32;

namespace ALVENEX.Core.Platform
{
    public static class Multimedia
    {
        public const uint WAV_VOLUME_MIN = 0;

        public static void InitializeVolume()
        {
            ushort volume = GetWaveOutVolume();
            // InitializeVolume only ever lowers the volume. A level above VolumeMax is clamped to
            // it and written to both the device and the registry; lower levels are left as they
            // are.
            if (volume > ALVENEX.Core.Settings.HostConfiguration.VolumeMax)
            {
                volume = ALVENEX.Core.Settings.HostConfiguration.VolumeMax;
                SetWaveOutVolume(volume);
                RefreshAudioRegister(volume);
            }
        }

        private static ushort GetWaveOutVolume()
        {
            uint volume = 0;
            SelreFen.OS.Native.WaveOutGetVolume(IntPtr.Zero, ref volume);
            return (ushort)(volume & 0xFFFF);
        }

        private static bool SetWaveOutVolume(ushort volume)
        {
            if (SelreFen.OS.Native.WaveOutSetVolume(IntPtr.Zero, volume | 0xFFFF0000) == 0)
                return true;
            else
                return false;
        }

        public static uint GetWaveOutVolumePercent()
        {
            ushort volume = GetWaveOutVolume();
            // With VolumeMax 40000 and a device level of 10000, this gives 10000*100/40000 = 25
            // percent. Levels above VolumeMax are capped at 100.
            uint percent = (uint)Math.Round(volume * 100d / ALVENEX.Core.Settings.HostConfiguration.VolumeMax, 0);
            return percent > 100 ? 100u : percent;
        }

        public static bool SetWaveOutVolumePercent(float percentValue)
        {
            // The percent is scaled back to a level and truncated by the cast, so 25 with
            // VolumeMax 40000 gives 10000. WAV_VOLUME_MIN is 0 and adds nothing.
            ushort volume = (ushort)(percentValue * ALVENEX.Core.Settings.HostConfiguration.VolumeMax / 100f + WAV_VOLUME_MIN);
            return SetWaveOutVolume(volume);
        }

        public static void RefreshAudioRegister(float percentValue)
        {
            ushort volume = (ushort)(percentValue * ALVENEX.Core.Settings.HostConfiguration.VolumeMax / 100f + WAV_VOLUME_MIN);
            RefreshAudioRegister(volume);
        }

        public static void RefreshAudioRegister(ushort volume)
        {
            SetAudioRegister(volume | 0xFFFF0000);
        }

        public static void SetAudioRegister(uint vol)
        {
            RegistryKey key = Registry.CurrentUser.OpenSubKey("ControlPanel\\Volume", true);
            if (key != null)
            {
                key.SetValue("Volume", (int)vol);
                key.Close();
            }
        }

        public static uint GetAudioRegister()
        {
            // Returned unchanged when the key can't be opened. Otherwise the stored value is
            // unboxed as an int and reinterpreted as a uint.
            uint vol = uint.MaxValue;
            RegistryKey key = Registry.CurrentUser.OpenSubKey("ControlPanel\\Volume", true);
            if (key != null)
            {
                object value = key.GetValue("Volume");
                key.Close();
                int intValue = (int)value;
                vol = (uint)intValue;
            }
            return vol;
        }
    }
}
