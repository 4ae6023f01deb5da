using System;

namespace SelreFen.Formulae.Temperature.RTDS
{
    /// <summary>
    /// A calibrated platinum RTD given by its own Callendar-Van Dusen R0, A, B and C (IEC 60751 form:
    /// R = R0·(1 + A·t + B·t² + C·(t − 100)·t³), the C term below 0 °C only).
    /// </summary>
    public class CVDEquation : RTDIndustry
    {
        public CVDEquation(string id, string sn, string name, double r0, double a, double b, double c)
            : base(id, sn, name, name, r0, a, b, c, Pt_TtoR(-200, r0, a, b, c), Pt_TtoR(850, r0, a, b, c), -200, 850,
                (r, rz) => Pt_RtoT(r, rz, a, b, c), (t, rz) => Pt_TtoR(t, rz, a, b, c))
        {
        }
    }
}
