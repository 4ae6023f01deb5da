namespace ALVENEX.Documenting.TxFunctions
{
    /// <summary>
    /// The transfer function from an instrument input to its output.
    /// </summary>
    public enum XferFunType
    {
        Linear = 0
    }
}
