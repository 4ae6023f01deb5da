namespace ALVENEX.Documenting.Runtime
{
    /// <summary>
    /// What a run recorded at one of its running points.
    /// </summary>
    public abstract class TRunningResultPoint
    {
    }
}
