namespace SelreFen.OS.Platform
{
    /// <summary>
    /// The program's GPIO: Initialize opens the board's controller once at start-up; the other calls go to
    /// it and fail (false / Unknow) while none is open.
    /// </summary>
    public static class GPIO
    {
        private static IGPIO gpio = null;

        public static bool Initialize(IGPIO controller)
        {
            if (controller == null || !controller.Initialize())
            {
                return false;
            }
            gpio = controller;
            return true;
        }

        public static bool SetIOMode(int pinNumber, GPIOMode mode)
        {
            return gpio != null && gpio.SetIOMode(pinNumber, mode);
        }

        public static bool SetLevel(int pinNumber, GPIOLevel level)
        {
            return gpio != null && gpio.SetLevel(pinNumber, level);
        }

        public static GPIOLevel GetLevel(int pinNumber)
        {
            return gpio == null ? GPIOLevel.Unknow : gpio.GetLevel(pinNumber);
        }
    }
}
