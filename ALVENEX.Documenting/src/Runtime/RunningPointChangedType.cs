namespace ALVENEX.Documenting.Runtime
{
    /// <summary>
    /// What happened to the running points: the run left a point (Detatch), came to one (Attatch),
    /// the point changed in place (PointChanged), or the run stopped at the end (ChangingCompleted).
    /// </summary>
    public enum RunningPointChangedType
    {
        PointChanged = 0,
        Attatch = 1,
        Detatch = 2,
        ChangingCompleted = 3
    }
}
