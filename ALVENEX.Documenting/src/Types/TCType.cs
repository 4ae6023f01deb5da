using SelreFen.Application.Core;

namespace ALVENEX.Documenting.Types
{
    /// <summary>
    /// The type of a thermocouple instrument; the description is the name SelreFen's TC.GetTCByName finds.
    /// </summary>
    public enum TCType
    {
        [EnumDescription("K")]
        _K = 0,
        [EnumDescription("R")]
        _R = 1,
        [EnumDescription("S")]
        _S_1000 = 2,
        [EnumDescription("B")]
        _B = 3
    }
}
