namespace SelreFen.OS.Platform
{
    /// <summary>
    /// The level of a GPIO pin; Unknow when the GPIO device is not open.
    /// </summary>
    public enum GPIOLevel : int
    {
        Unknow = -1,
        LOW = 0,
        HIGH = 1,
    }
}
