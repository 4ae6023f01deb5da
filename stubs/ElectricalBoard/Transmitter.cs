// Stands in for a HART temperature transmitter on channel A of the electrical board: polling
// address 0, device type 0x0037 revision 3, PV = the block temperature in °C over its range (0 to
// 100 °C at start); answers the universal commands 0 to 3 and 12 to 19 and the common practice
// commands 34 (damping) and 35 (range), keeping what the writes set.
using System;
using System.Collections.Generic;
using ALVENEX.FieldBus.HART;

namespace ElectricalBoard
{
    public class Transmitter
    {
        static readonly byte[] LongAddress = { 0x00, 0x37, 0x00, 0x12, 0x34 };
        const byte CelsiusCode = 32;
        static readonly Dictionary<byte, int> WriteSizes = new Dictionary<byte, int> { { 17, 24 }, { 18, 21 }, { 19, 3 }, { 34, 4 }, { 35, 9 } };
        float lrv = 0f, urv = 100f, damping = 0f;
        float pv = 25f;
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
            return 4f + 16f * Percent(block) / 100f;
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
                    p.Add(CelsiusCode);
                    p.AddRange(HartFrame.GetBytes(pv));
                    break;
                case 3:
                    p.AddRange(HartFrame.GetBytes(LoopCurrent(pv)));
                    p.Add(CelsiusCode);
                    p.AddRange(HartFrame.GetBytes(pv));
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
                    p.AddRange(new byte[] { 0, 0x12, 0x34, CelsiusCode });
                    p.AddRange(HartFrame.GetBytes(850f));
                    p.AddRange(HartFrame.GetBytes(-200f));
                    p.AddRange(HartFrame.GetBytes(10f));
                    break;
                case 35:
                    urv = Float(request.Data, 1);
                    lrv = Float(request.Data, 5);
                    p.Add(CelsiusCode);
                    p.AddRange(HartFrame.GetBytes(urv));
                    p.AddRange(HartFrame.GetBytes(lrv));
                    break;
                case 34:
                    damping = Float(request.Data, 0);
                    p.AddRange(HartFrame.GetBytes(damping));
                    break;
                case 15:
                    p.AddRange(new byte[] { 0, 0, CelsiusCode });
                    p.AddRange(HartFrame.GetBytes(urv));
                    p.AddRange(HartFrame.GetBytes(lrv));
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
