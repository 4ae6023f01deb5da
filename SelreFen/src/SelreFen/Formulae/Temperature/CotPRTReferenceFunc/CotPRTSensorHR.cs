using System;

namespace SelreFen.Formulae.Temperature.CotPRTReferenceFunc
{
    /// <summary>
    /// The ITS-90 sub-range whose deviation function an SPRT uses from 0.01 °C up, by its number.
    /// All have the form a·(W − 1) + b·(W − 1)² + c·(W − 1)³ (+ d·(W − W(660.323 °C))² above
    /// 660.323 °C in range 6) with the coefficients the range does not use set to 0.
    /// </summary>
    public enum CotPRTSensorHR : byte
    {
        /// <summary>0.01..961.78 °C</summary>
        Range6 = 6,
        /// <summary>0.01..660.323 °C</summary>
        Range7 = 7,
        /// <summary>0.01..419.527 °C</summary>
        Range8 = 8,
        /// <summary>0.01..231.928 °C</summary>
        Range9 = 9,
        /// <summary>0.01..156.5985 °C</summary>
        Range10 = 10,
        /// <summary>0.01..29.7646 °C</summary>
        Range11 = 11
    }
}
