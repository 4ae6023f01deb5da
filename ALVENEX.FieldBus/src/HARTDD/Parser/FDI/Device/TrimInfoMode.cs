namespace ALVENEX.FieldBus.HARTDD.Parser.FDI.Device
{
    /// <summary>
    /// What a device tells of its trim range: nothing, the low and high point of sensor 1 (two points),
    /// or those of sensors 1 and 2 (four points), each optionally followed by the minimum span.
    /// </summary>
    public enum TrimInfoMode
    {
        No = 0,
        TwoPoint = 1,
        FourPoint = 2
    }
}
