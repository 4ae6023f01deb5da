using System;

namespace SelreFen.Formulae.Temperature
{
    public static class SignalManagement
    {
        /// <summary>
        /// The unit of a sensor's signal or of its temperature.
        /// </summary>
        public enum SignalUnit
        {
            Ohm,
            Degree
        }
    }
}
