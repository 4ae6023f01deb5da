namespace SelreFen.Conversion
{
    public static class NumericConverter
    {
        /// <summary>
        /// The double as a float, clamped to the float range so a large value gives
        /// float.MaxValue (or -float.MaxValue) rather than infinity.
        /// </summary>
        public static float DoubleToFloat(double value)
        {
            if (value > float.MaxValue)
                return float.MaxValue;
            if (value < -float.MaxValue)
                return -float.MaxValue;
            return (float)value;
        }
    }
}
