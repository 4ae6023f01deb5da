namespace ALVENEX.Documenting.Runtime
{
    /// <summary>
    /// A switch action of the repeat was recorded in the list.
    /// </summary>
    public delegate void OnContactResultPointListChangedHandler(TRunningContactResultPointList list, int repeatIndex);
}
