namespace ALVENEX.Module.Electric
{
    /// <summary>The value a HART channel shows: a device variable of the connected device, or the loop current the board measures.</summary>
    public enum HartProcessItem
    {
        PV = 0,
        SV = 1,
        TV = 2,
        FV = 3,
        PVAO = 4,
        PercentOfRange = 5,
        LoopCurrent = 6,
        /// <summary>The PV of a pressure transmitter: its range and transfer function stay as the device has them.</summary>
        Pressure = 7
    }
}
