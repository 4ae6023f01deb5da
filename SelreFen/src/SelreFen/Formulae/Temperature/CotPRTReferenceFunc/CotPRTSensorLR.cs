using System;

namespace SelreFen.Formulae.Temperature.CotPRTReferenceFunc
{
    /// <summary>
    /// The ITS-90 deviation function an SPRT uses below 0.01 °C, by its sub-range number.
    /// </summary>
    public enum CotPRTSensorLR : byte
    {
        /// <summary>-189.3442..0.01 °C: ΔW = a4·(W − 1) + b4·(W − 1)·ln W.</summary>
        Range4 = 4,
        /// <summary>-38.8344..29.7646 °C: ΔW = a4·(W − 1) + b4·(W − 1)².</summary>
        Range5 = 5
    }
}
