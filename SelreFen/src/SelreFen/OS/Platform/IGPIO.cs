namespace SelreFen.OS.Platform
{
    /// <summary>
    /// A board's GPIO controller (ALVENEX.Core.Platform.AM335xGPIO on the calibrator).
    /// </summary>
    public interface IGPIO
    {
        bool Initialize();
        bool UnInitialize();
        bool SetIOMode(int pinNumber, GPIOMode dir);
        GPIOMode GetIOMode(int pinNumber);
        bool SetLevel(int pinNumber, GPIOLevel level);
        GPIOLevel GetLevel(int pinNumber);
    }
}
