/*
 * Scales a measured error against a tolerance band, so that 1 means the error sits on a band edge
 * and larger values mean it lies outside the band.
 */
namespace ALVENEX.Documenting.Errors
{
    public static class ErrorEvaluation
    {
        public static double GetErrorDeviation(double errToleranceLow, double errToleranceHigh, double errValue)
        {
            // A zero-width band at zero has no scale, so the result is positive infinity whatever
            // the error is.
            if (errToleranceLow == 0 && errToleranceHigh == 0)
            {
                return double.PositiveInfinity;
            }
            else
            {
                // Reversed bounds are swapped so that everything below can assume low ≤ high.
                if (errToleranceLow > errToleranceHigh)
                {
                    double errToleranceLowTemp = errToleranceLow;
                    errToleranceLow = errToleranceHigh;
                    errToleranceHigh = errToleranceLowTemp;
                }

                // The band spans zero, so positive errors are scaled by the upper bound and the
                // rest by the lower one; with low -2 and high 4, both -1 and 2 give 0.5.
                if (errToleranceLow < 0 && errToleranceHigh > 0)
                {
                    return errValue > 0 ? errValue / errToleranceHigh : errValue / errToleranceLow;
                }
                else
                {
                    // The band lies on one side of zero, so the error is measured from the band's
                    // midpoint; with low 1 and high 3, an error of 4 gives (4-2)/(3-2) = 2.
                    double errLowOffseted = 0;
                    if (errToleranceLow > 0)
                    {
                        errLowOffseted = (errToleranceLow + errToleranceHigh) / 2;
                    }
                    else
                    {
                        errLowOffseted = (errToleranceLow + errToleranceHigh) / 2;
                    }
                    return errValue > errLowOffseted ? (errValue - errLowOffseted) / (errToleranceHigh - errLowOffseted) : (errValue - errLowOffseted) / (errToleranceLow - errLowOffseted);
                }
            }
        }
    }
}
