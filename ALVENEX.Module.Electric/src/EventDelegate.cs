namespace ALVENEX.Module.Electric
{
    /// <summary>The channels (or their parameters) of group A and/or B changed.</summary>
    public delegate void OnChannelChangedEventHandler(Electricity sender, bool isChAChanged, bool isChBChanged);

    /// <summary>New readings: the PVs of channels A and B and the temperatures of their cold junctions.</summary>
    public delegate void OnMeasuringValueChangedEventHandler(Electricity sender, double chAValue, double chBValue, double cjcATemperature, double cjcBTemperature);

    /// <summary>The over-range state of channel A and/or B changed.</summary>
    public delegate void OnMeasureValueOverrangedEventHandler(Electricity sender, bool isCHAOverranged, bool isCHBOverranged);

    /// <summary>The board reported an exception.</summary>
    public delegate void OnSystemExceptionOccurredEventHandler(Electricity sender, ElectricException exception);

    /// <summary>The 24 V loop supply was switched on or off.</summary>
    public delegate void OnSupply24VStateChangedEventHandler(Electricity sender, bool isEnabled);
}
