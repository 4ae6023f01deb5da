using System;
using System.Windows.Forms;

namespace ALVENEX.UI.Base.DLoggerChart.Test
{
	public class CurveSimulation
	{
		/// <summary>
		/// Elastic ease-out from initValue to initValue + changeValue over runTime. p of 0 becomes
		/// 0.3 × runTime; an amplitude a below |changeValue| is replaced by changeValue.
		/// </summary>
		public static double EaseOutElastic(double time, double initValue, double changeValue, double runTime, double a, double p)
		{
			double s = 170.158;
			bool flag = time == 0.0;
			double result;
			if (flag)
			{
				result = initValue;
			}
			else
			{
				// time is normalised to 0..1 here. The sine term multiplies it back by runTime.
				bool flag2 = (time = time / runTime) >= 1.0;
				if (flag2)
				{
					result = initValue + changeValue;
				}
				else
				{
					bool flag3 = p == 0.0;
					if (flag3)
					{
						p = runTime * 0.3;
					}
					bool flag4 = a == 0.0 || a < Math.Abs(changeValue);
					if (flag4)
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
