namespace ALVENEX.Documenting.Types
{
    /// <summary>
    /// The kind of an instrument under test; stored as an integer in the Instruments, Tasks and Results tables, so the values stay fixed.
    /// </summary>
    public enum InstrumentCategory
    {
        None = 0,
        Transmitter = 1,
        Liquid = 2,
        Bimetal = 3,
        Digital = 4,
        RTD = 5,
        TC = 6,
        Thermister = 7,
        Surface = 8,
        Switch = 9,
        Filled = 10,
        TemController = 11,
        TransformerWind = 12,
        DoubleContactSwitch = 13,
        RTDDialGauge = 14
    }
}
