using SelreFen.Application.Core;

namespace ALVENEX.Documenting.Types
{
    /// <summary>
    /// The curve of an RTD instrument's sensor: a standard platinum curve scaled by the instrument's R0,
    /// or its own Callendar-Van Dusen coefficients (A, B, C).
    /// </summary>
    public enum RTDSensorType
    {
        [EnumDescription("Pt100(385)")]
        Pt100 = 0,
        [EnumDescription("Pt50(385)")]
        P50_385 = 1,
        [EnumDescription("CVD")]
        CVD = 2
    }
}
