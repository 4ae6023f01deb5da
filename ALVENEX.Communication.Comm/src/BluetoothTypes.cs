namespace ALVENEX.Communication.Comm
{
    /// <summary>
    /// The Bluetooth chip found at boot; the values are what CommClients stores in the registry.
    /// </summary>
    public enum BluetoothTypes
    {
        Unknow = 0,
        BLE = 1,
        LairdBT = 2
    }
}
