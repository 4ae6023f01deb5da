namespace ALVENEX.UI.Base.Application.StepTest
{
    /// <summary>
    /// The layouts of the step-test electricity display: one reading, two, or all three.
    /// </summary>
    public enum ElectricityDisplayViewMode
    {
        None,
        SingleA,
        SingleB,
        SingleRef,
        AWithB,
        AWithRef,
        BWithRef,
        Three
    }
}
