namespace ALVENEX.Module.Electric.Enums
{
    /// <summary>The product type the electrical board reports (command 560) and is set to (559).</summary>
    public enum ElectricCategory
    {
        Normal = 0,
        MeteringFurnace = 1
    }
}
