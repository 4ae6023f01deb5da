/*
 * Computes an elastic ease-out value. It returns initValue at time 0 and initValue + changeValue
 * once time reaches runTime. In between, it overshoots and settles through a sine of period p
 * whose amplitude decays by a power of two.
 */
using System;
using System.Windows.Forms;

namespace ALVENEX.UI.Base.DLoggerChart.Test
{
	public class CurveSimulation
	{
		public static double EaseOutElastic(double time, double initValue, double changeValue, double runTime, double a, double p)
		{
			double s = 170.158;
			double result;
			if (time == 0.0)
			{
				result = initValue;
			}
			else
			{
				// time is normalized to 0..1 in place; the formula below multiplies it back by
				// runTime for the sine phase but uses the normalized value in the decay term.
				if ((time = time / runTime) >= 1.0)
				{
					result = initValue + changeValue;
				}
				else
				{
					if (p == 0.0)
					{
						p = runTime * 0.3;
					}
					// An amplitude of 0 or smaller than the change is replaced by changeValue,
					// with the phase set to a quarter period; otherwise the phase is taken from
					// the arcsine so the curve ends at the target.
					if (a == 0.0 || a < Math.Abs(changeValue))
					{
						a = changeValue;
						s = p / 4.0;
					}
					else
					{
						s = p / 6.2831853071795862 * Math.Asin(changeValue / a);
					}
					result = (a * Math.Pow(2.0, -10.0 * time) * Math.Sin((time * runTime - s) * 6.2831853071795862 / p) + changeValue + initValue);
				}
			}
			return result;
		}
	}
}
