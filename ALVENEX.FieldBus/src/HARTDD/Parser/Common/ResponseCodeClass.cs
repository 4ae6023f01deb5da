namespace ALVENEX.FieldBus.HARTDD.Parser.Common
{
    /// <summary>The class of a response code: the command succeeded, succeeded with a warning, or failed.</summary>
    public enum ResponseCodeClass
    {
        Success = 0,
        Warning = 1,
        Error = 2
    }
}
