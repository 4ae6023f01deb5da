// Stands in for the calibrator board's GPIO pins behind the GIO1: driver (AM335x): the controller board
// is powered on pin 63, the electrical board on pin 62, the diagnosis button reads on pin 113. It keeps
// the mode and level each call sets. A pin nobody has driven reads high, as the board's pull-ups hold it.
// What the outside drives onto an input pin is the file <data>/.gpio/<pin> (0 or 1): `echo 0 > .gpio/113`
// presses the diagnosis (service) button, removing the file lets it go.
using System.Collections.Generic;
using System.IO;

namespace WindowsCE
{
    public static class CEGpio
    {
        private static readonly Dictionary<int, int> modes = new Dictionary<int, int>();
        private static readonly Dictionary<int, int> levels = new Dictionary<int, int>();

        public static void SetMode(int pin, int mode)
        {
            lock (modes) modes[pin] = mode;
        }

        /// <summary>
        /// 0 input (the reset state), 1 output.
        /// </summary>
        public static int GetMode(int pin)
        {
            int mode;
            lock (modes) return modes.TryGetValue(pin, out mode) ? mode : 0;
        }

        public static void SetLevel(int pin, int level)
        {
            lock (levels) levels[pin] = level;
        }

        public static int GetLevel(int pin)
        {
            int level;
            string input = Path.Combine(Path.Combine(CEKernel.DataFolder, ".gpio"), pin.ToString());
            if (GetMode(pin) == 0 && File.Exists(input) && int.TryParse(File.ReadAllText(input).Trim(), out level)) return level;
            lock (levels) return levels.TryGetValue(pin, out level) ? level : 1;
        }
    }
}
