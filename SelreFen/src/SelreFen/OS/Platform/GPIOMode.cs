namespace SelreFen.OS.Platform
{
    /// <summary>
    /// The direction of a GPIO pin; Unknow when the GPIO device is not open.
    /// </summary>
    public enum GPIOMode : int
    {
        Unknow = -1,
        IN = 0,
        OUTPUT = 1,
    }
}
