namespace ALVENEX.FieldBus.HARTDD.Parser.Common
{
    /// <summary>How a parameter's value lives in the device: kept once read, or read again whenever it is shown.</summary>
    public enum StoreType
    {
        Static = 0,
        /// <summary>A value that changes by itself (process values): read again whenever it is shown.</summary>
        Info = 1
    }
}
