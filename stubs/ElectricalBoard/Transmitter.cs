// Stands in for a HART temperature transmitter on channel A of the electrical board: polling
// address 0, device type 0x0037 revision 3, PV = the block temperature in °C over its range (0 to
// 100 °C at start); answers the universal commands 0 to 3 and 12 to 19 and the common practice
// commands 34 (damping), 35 (range), 44 (PV unit: °C, °F or K) and 47 (transfer function: linear or
// square root), keeping what the writes set. Values go out in the PV unit; the loop current follows
// the transfer function.
using System;
using System.Collections.Generic;
using ALVENEX.FieldBus.HART;

namespace ElectricalBoard
{
    /// <summary>
    /// Answer drops frames for another address, returns response code 5 for a known write command
    /// whose data is too short, then builds the reply payload in one switch, where each write
    /// stores its values and is answered like the matching read. Range values are stored in °C and
    /// converted to the PV unit only as they go out, so a later unit change (command 44) leaves the
    /// stored range as it is. LoopCurrent both records the block temperature as the PV and returns
    /// the 4 to 20 mA current, which is how the replies of commands 2 and 3 get it.
    /// </summary>
    public class Transmitter
    {
        static readonly byte[] LongAddress = { 0x00, 0x37, 0x00, 0x12, 0x34 };
        const byte CelsiusCode = 32;
        static readonly Dictionary<byte, int> WriteSizes = new Dictionary<byte, int> { { 17, 24 }, { 18, 21 }, { 19, 3 }, { 34, 4 }, { 35, 9 }, { 44, 1 }, { 47, 1 } };
        float lrv = 0f, urv = 100f, damping = 0f;
        float pv = 25f;
        byte pvUnit = CelsiusCode, transferFunction = 0;
        string tag = "TT-101", descriptor = "BLOCK PROBE", message = "ALVENEX STAND-IN";
        byte[] date = { 1, 1, 124 };
        byte[] finalAssembly = { 0, 0, 1 };

        public static float Float(byte[] d, int i)
        {
            return HartFrame.ToSingle(d, i);
        }

        public float LoopCurrent(float block)
        {
            pv = block;
            float percent = Percent(block);
            if (transferFunction == 1) percent = 10f * (float)Math.Sqrt(percent);
            return 4f + 16f * percent / 100f;
        }

        /// <summary>A temperature in °C in the unit of the HART unit code (32 °C, 33 °F, 35 K); NaN for another unit.</summary>
        static float FromCelsius(float value, byte unit)
        {
            return unit == CelsiusCode ? value : unit == 33 ? value * 9f / 5f + 32f : unit == 35 ? value + 273.15f : float.NaN;
        }

        static float ToCelsius(float value, byte unit)
        {
            return unit == CelsiusCode ? value : unit == 33 ? (value - 32f) * 5f / 9f : unit == 35 ? value - 273.15f : float.NaN;
        }

        byte[] InPVUnit(float celsius)
        {
            return HartFrame.GetBytes(FromCelsius(celsius, pvUnit));
        }

        float Percent(float value)
        {
            return 100f * Math.Max(0f, Math.Min(1f, (value - lrv) / (urv - lrv)));
        }

        bool IsMine(HartFrame request)
        {
            if (!request.IsLongAddress) return (request.Address[0] & 0x3F) == 0;
            for (int i = 0; i < 5; i++)
                if ((request.Address[i] & (i == 0 ? 0x3F : 0xFF)) != LongAddress[i]) return false;
            return true;
        }

        public HartFrame Answer(HartFrame request)
        {
            if (!IsMine(request)) return null;
            int needed;
            if (WriteSizes.TryGetValue(request.Command, out needed) && (request.Data == null || request.Data.Length < needed))
                return HartFrame.Response(request, 5, 0, null);                       // too few data bytes
            List<byte> p = new List<byte>();
            switch (request.Command)
            {
                case 0:
                    p.AddRange(new byte[] { 254, LongAddress[0], LongAddress[1], 5, 7, 3, 1, 1, 0, LongAddress[2], LongAddress[3], LongAddress[4] });
                    break;
                case 1:
                    p.Add(pvUnit);
                    p.AddRange(InPVUnit(pv));
                    break;
                case 3:
                    p.AddRange(HartFrame.GetBytes(LoopCurrent(pv)));
                    p.Add(pvUnit);
                    p.AddRange(InPVUnit(pv));
                    break;
                case 2:
                    p.AddRange(HartFrame.GetBytes(LoopCurrent(pv)));
                    p.AddRange(HartFrame.GetBytes(Percent(pv)));
                    break;
                case 12:
                case 17:
                    if (request.Command == 17) message = HartFrame.UnpackAscii(request.Data, 0, 24);
                    p.AddRange(HartFrame.PackAscii(message, 24));
                    break;
                case 13:
                case 18:
                    if (request.Command == 18)
                    {
                        tag = HartFrame.UnpackAscii(request.Data, 0, 6);
                        descriptor = HartFrame.UnpackAscii(request.Data, 6, 12);
                        Array.Copy(request.Data, 18, date, 0, 3);
                    }
                    p.AddRange(HartFrame.PackAscii(tag, 6));
                    p.AddRange(HartFrame.PackAscii(descriptor, 12));
                    p.AddRange(date);
                    break;
                case 14:
                    p.AddRange(new byte[] { 0, 0x12, 0x34, pvUnit });
                    p.AddRange(InPVUnit(850f));
                    p.AddRange(InPVUnit(-200f));
                    p.AddRange(HartFrame.GetBytes(FromCelsius(10f, pvUnit) - FromCelsius(0f, pvUnit)));
                    break;
                case 35:
                    if (float.IsNaN(ToCelsius(0f, request.Data[0])))
                        return HartFrame.Response(request, 2, 0, null);                   // invalid selection
                    urv = ToCelsius(Float(request.Data, 1), request.Data[0]);
                    lrv = ToCelsius(Float(request.Data, 5), request.Data[0]);
                    p.AddRange(new ArraySegment<byte>(request.Data, 0, 9));
                    break;
                case 44:
                    if (float.IsNaN(ToCelsius(0f, request.Data[0])))
                        return HartFrame.Response(request, 2, 0, null);                   // invalid selection
                    pvUnit = request.Data[0];
                    p.Add(pvUnit);
                    break;
                case 47:
                    if (request.Data[0] > 1)
                        return HartFrame.Response(request, 2, 0, null);                   // invalid selection
                    transferFunction = request.Data[0];
                    p.Add(transferFunction);
                    break;
                case 34:
                    // Damping is only stored and echoed here: the PV and the loop current never
                    // lag, unlike a real transmitter, which filters its PV with this time
                    // constant.
                    damping = Float(request.Data, 0);
                    p.AddRange(HartFrame.GetBytes(damping));
                    break;
                case 15:
                    p.AddRange(new byte[] { 0, transferFunction, pvUnit });
                    p.AddRange(InPVUnit(urv));
                    p.AddRange(InPVUnit(lrv));
                    p.AddRange(HartFrame.GetBytes(damping));
                    p.AddRange(new byte[] { 0, 250 });
                    break;
                case 16:
                case 19:
                    if (request.Command == 19) Array.Copy(request.Data, 0, finalAssembly, 0, 3);
                    p.AddRange(finalAssembly);
                    break;
                default:
                    return HartFrame.Response(request, 64, 0, null);
            }
            return HartFrame.Response(request, 0, 0, p.ToArray());
        }
    }
}
