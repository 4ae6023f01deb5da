using System;
using System.Threading;
using ALVENEX.Core.Platform;
using ALVENEX.Core.Settings;

namespace ALVENEX.Core
{
    /// <summary>
    /// The instrument's beeps: touch, prompt, error and the repeating over-range alarm, each kept
    /// silent while its switch in SystemSettings is off. A beep goes to the console beeper.
    /// </summary>
    public static class Sound
    {
        private const int ToneFrequency = 2000;
        private const int AlarmPeriod = 1000;

        private static readonly object syncRoot = new object();
        private static Timer alarmTimer = null;
        private static bool alarmOn = false;

        /// <summary>
        /// Sets the wave-out volume within its limit and prepares the alarm timer.
        /// </summary>
        public static void Initialize()
        {
            Multimedia.InitializeVolume();
            lock (syncRoot)
            {
                if (alarmTimer == null)
                    alarmTimer = new Timer(AlarmTick, null, Timeout.Infinite, Timeout.Infinite);
            }
        }

        public static void Touch()
        {
            if (SystemSettings.TouchBeepEnable)
                Beep(1, 20);
        }

        public static void Prompt()
        {
            if (SystemSettings.PromptBeepEnable)
                Beep(1, 100);
        }

        public static void Error()
        {
            if (SystemSettings.PromptBeepEnable)
                Beep(3, 80);
        }

        /// <summary>
        /// Beeps every second until StopOverRangeAlarm; a second start while it sounds does nothing.
        /// </summary>
        public static void StartOverRangeAlarm()
        {
            lock (syncRoot)
            {
                if (alarmOn || !SystemSettings.OverRangeBeepEnable)
                    return;
                alarmOn = true;
                if (alarmTimer == null)
                    alarmTimer = new Timer(AlarmTick, null, Timeout.Infinite, Timeout.Infinite);
                alarmTimer.Change(0, AlarmPeriod);
            }
        }

        public static void StopOverRangeAlarm()
        {
            lock (syncRoot)
            {
                if (!alarmOn)
                    return;
                alarmOn = false;
                alarmTimer.Change(Timeout.Infinite, Timeout.Infinite);
            }
        }

        private static void AlarmTick(object state)
        {
            Beep(2, 150);
        }

        private static void Beep(int count, int duration)
        {
            for (int i = 0; i < count; i++)
                Console.Beep(ToneFrequency, duration);
        }

        /// <summary>
        /// The key click of the screen-check tools, sounded whatever the touch switch says.
        /// </summary>
        public static class TouchSound
        {
            public static void PlaySound()
            {
                Beep(1, 20);
            }
        }
    }
}
