/*
 * Shared enums naming board and device kinds, plus an interface exposing a settable
 * temperature-control permission flag.
 */
using SelreFen.IO.Profile;
using SelreFen.Application.ExceptionV2;


namespace ALVENEX.Diagnosis
{
    public enum BoardType
    {
        MainBoard,
        ControlBoard,
        ElectricBoard,
    };

    public enum DeviceType
    {
        /// <summary>
        /// As the first member, Unknown is the default value of any unassigned DeviceType.
        /// </summary>
        Unknown,
        LowTemperatureDryBlock,
        HighTemperatureDryBlock
    }
    
    public interface IControlable
    {
        bool CanTemperatureControlable { set; get; }
    }
}
