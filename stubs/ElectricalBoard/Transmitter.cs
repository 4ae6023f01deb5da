// Stands in for a HART temperature transmitter on channel A of the electrical board: polling
// address 0, device type 0x0037 revision 3, PV = the block temperature in °C over a 0 to 100 °C
// range; answers the universal commands 0, 1, 3, 13 and 15.
using System;
using System.Collections.Generic;
using ALVENEX.FieldBus.HART;

namespace ElectricalBoard
{
    public class Transmitter
    {
        static readonly byte[] LongAddress = { 0x00, 0x37, 0x00, 0x12, 0x34 };
        const byte CelsiusCode = 32;
        const float LRV = 0f, URV = 100f;
        float pv = 25f;

        public static float Float(byte[] d, int i)
        {
            return HartFrame.ToSingle(d, i);
        }

        public float LoopCurrent(float block)
        {
            pv = block;
            return 4f + 16f * Math.Max(0f, Math.Min(1f, (block - LRV) / (URV - LRV)));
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
                case 13:
                    p.AddRange(HartFrame.PackAscii("TT-101", 6));
                    p.AddRange(HartFrame.PackAscii("BLOCK PROBE", 12));
                    p.AddRange(new byte[] { 1, 1, 124 });
                    break;
                case 15:
                    p.AddRange(new byte[] { 0, 0, CelsiusCode });
                    p.AddRange(HartFrame.GetBytes(URV));
                    p.AddRange(HartFrame.GetBytes(LRV));
                    p.AddRange(HartFrame.GetBytes(0f));
                    p.AddRange(new byte[] { 251, 250 });
                    break;
                default:
                    return HartFrame.Response(request, 64, 0, null);
            }
            return HartFrame.Response(request, 0, 0, p.ToArray());
        }
    }
}
