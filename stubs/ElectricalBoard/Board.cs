// Stands in for the electrical measurement board: keeps what the program sets (channel setup,
// 24 V supply, product type, CJC R0 values, zero offsets, calibration data, sensor store) and reads
// values that follow from the channel setup and the block temperature of the state file, or in a
// self-test its internal references.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using SelreFen.Formulae.Temperature.RTDS;
using SelreFen.Protocols.Cppi;

namespace ElectricalBoard
{
    public class Board
    {
        const float Ambient = 25f;
        public string StateFile;
        public readonly Transmitter Transmitter = new Transmitter();

        readonly int[] items = { 0xFFFF, 0xFFFF, 0xFFFF, 0xFFFF };
        int selfTest = 0xFF;      // the self-test item (570) until the next channel setup (554)
        readonly float[] cjcR0 = { 100f, 100f, 100f, 100f, 100f, 100f };
        readonly Dictionary<int, float> zero = new Dictionary<int, float>();
        readonly Dictionary<int, byte[]> calibration = new Dictionary<int, byte[]>();
        readonly byte[] store = new byte[1024];
        byte category = 0;
        // Identity kept by read code: serial number (4), tag (10, read up to a NUL), copyright (12),
        // manufacture and last maintenance dates (14, 16: year high, low, month, day); the program
        // sets each with the code after it.
        readonly Dictionary<int, byte[]> identity = new Dictionary<int, byte[]>
        {
            { 4, Encoding.ASCII.GetBytes("EB0000001") }, { 10, new byte[1] }, { 12, new byte[0] },
            { 14, new byte[] { 0x07, 0xE8, 1, 1 } }, { 16, new byte[] { 0x07, 0xE8, 1, 1 } }
        };
        bool supply24V = true;
        /// <summary>Firmware version text; the loader stand-in sets the version of the image it loaded.</summary>
        public string FirmwareVersion = "ATC-ELEC V01.00.00.00";
        uint ticks = 0;

        float State(string key, float fallback)
        {
            try
            {
                if (StateFile != null && File.Exists(StateFile))
                    foreach (string line in File.ReadAllLines(StateFile))
                    {
                        string[] kv = line.Split('=');
                        if (kv.Length == 2 && kv[0].Trim() == key)
                            return float.Parse(kv[1].Trim(), CultureInfo.InvariantCulture);
                    }
            }
            catch (IOException) { }
            return fallback;
        }

        /// <summary>Pt100 resistance (IEC 60751, Callendar-Van Dusen) at t °C for the given R0.</summary>
        public static float Pt(float r0, float t)
        {
            double a = RTD.PT3850_A, b = RTD.PT3850_B, c = t < 0 ? RTD.PT3850_C : 0;
            return (float)(r0 * (1 + a * t + b * t * t + c * (t - 100) * t * t * t));
        }

        /// <summary>Type K EMF (mV) at t °C, NIST ITS-90 reference function for 0 to 1372 °C.</summary>
        public static float TypeK(float t)
        {
            double[] c = { -0.176004136860E-01, 0.389212049750E-01, 0.185587700320E-04, -0.994575928740E-07, 0.318409457190E-09,
                -0.560728448890E-12, 0.560750590590E-15, -0.320207200030E-18, 0.971511471520E-22, -0.121047212750E-25 };
            double e = 0, p = 1;
            foreach (double ci in c) { e += ci * p; p *= t; }
            return (float)(e + 0.118597600000E+00 * Math.Exp(-0.118343200000E-03 * Math.Pow(t - 126.9686, 2)));
        }

        /// <summary>What a channel code reads now: mA, mV, Ω, V, or 0/1 for an open/closed switch.</summary>
        float Read(int code)
        {
            float block = State("block", 25f);
            float value;
            if (code == 0xFFFF) return float.NaN;
            if (code <= 1) value = State("mA", 12f);                                   // mA
            else if (code <= 3 || code == 33 || code == 34) value = TypeK(block) - TypeK(Ambient); // mV: type K in the block, cold end at the terminals
            else if (code <= 5) value = Pt(cjcR0[code - 4], Ambient);                 // cold junction RTD
            else if (code <= 18) value = Pt(100f, block);                             // 400 Ω / 4 kΩ ranges, reference: Pt100 in the block
            else if (code <= 20 || (code >= 27 && code <= 32)) value = block >= State("switch", 100f) ? 1f : 0f; // switch
            else if (code <= 22) value = Transmitter.LoopCurrent(block);             // HART loop current
            else value = State("V", 5f);                                              // 12 V / 30 V
            float offset;
            return zero.TryGetValue(code, out offset) ? value - offset : value;
        }

        /// <summary>
        /// What the input of channel B (b) or A reads: its channel code, or in a self-test the internal
        /// reference the item routes to it: a channel's mA (mA), resistance (Ω) and 12 V / 30 V (V) items
        /// to that channel, the shorted thermocouple inputs (mV) and the cold junction temperatures (°C) to both.
        /// </summary>
        float Input(bool b)
        {
            int t = selfTest;
            if (t == 2 || t == 3) return 0f;
            if (t == 4 || t == 5) return Ambient;
            if ((t <= 17 && (t % 2 == 1) == b) || (t >= 23 && t <= 26 && (t % 2 == 0) == b)) return t <= 1 ? 0.245f : t <= 17 ? 6.5f : 2.75f;
            return Read(items[b ? 2 : 0]);
        }

        static void Put(List<byte> bytes, float value)
        {
            byte[] b = BitConverter.GetBytes(value);
            Array.Reverse(b);
            bytes.AddRange(b);
        }

        /// <summary>The live poll 555: flags, then the values in the layout of the requested mode (0 to 3).</summary>
        byte[] Poll(int mode)
        {
            bool refOnline = State("ref", 0f) != 0;
            List<byte> b = new List<byte>();
            b.Add((byte)(refOnline ? 0x02 : 0x00));
            float a = Input(false), bv = Input(true);
            float coldA = Pt(cjcR0[2], Ambient), coldB = Pt(cjcR0[3], Ambient), reference = refOnline ? Read(18) : float.NaN;
            float[] main = mode == 0 ? new[] { a, bv, coldA, coldB, reference }
                : mode == 3 ? new[] { a, a, bv, bv, coldA, Pt(cjcR0[2], Ambient), coldB, Pt(cjcR0[3], Ambient), reference, reference, Pt(cjcR0[5], Ambient), Pt(cjcR0[5], Ambient) }
                : new[] { a, a, bv, bv, coldA, Pt(cjcR0[2], Ambient), coldB, Pt(cjcR0[3], Ambient), reference, reference };
            foreach (float f in main) Put(b, f);
            b.AddRange(new byte[] { (byte)(ticks >> 24), (byte)(ticks >> 16), (byte)(ticks >> 8), (byte)ticks });
            ticks += 200;
            b.AddRange(new byte[4]);                              // no exception
            Put(b, supply24V ? 24f : 0f);
            if (mode >= 1) Put(b, 30f);                           // A/D temperature
            if (mode >= 2)
                foreach (float f in new[] { supply24V ? 23.9f : 0f, supply24V ? 23.9f : 0f, 2.51f, -2.49f, 5.02f, -4.97f, 5.83f }) Put(b, f); // rails a little off nominal
            return b.ToArray();
        }

        static int U16(byte[] d, int i)
        {
            return d[i] << 8 | d[i + 1];
        }

        public iCppiTelegram Answer(iCppiTelegram request)
        {
            byte[] d = request.Block;
            byte[] reply = new byte[0];
            iCppiTelegramStatus status = iCppiTelegramStatus.Ok;
            switch (request.Code)
            {
                case 2: reply = Encoding.ASCII.GetBytes("ELECTRIC"); break;
                case 4: case 10: case 12: case 14: case 16: reply = identity[request.Code]; break;
                case 5: case 13: case 15: case 17: identity[request.Code - 1] = d ?? new byte[0]; break;
                case 11: identity[10] = Encoding.ASCII.GetBytes(Encoding.ASCII.GetString(d ?? new byte[0]) + "\0"); break;
                case 6: reply = Encoding.ASCII.GetBytes(FirmwareVersion); break;
                case 8: reply = Encoding.ASCII.GetBytes("RTC-ELEC V01.00"); break;
                case 1003: reply = Encoding.ASCII.GetBytes("LOADER V01.00"); break;
                case 551: reply = new byte[] { (byte)(items[0] >> 8), (byte)items[0] }; break;
                case 552:
                    {
                        List<byte> b = new List<byte>();
                        Put(b, Read(items[0]));
                        if (d.Length > 1 && d[1] == 1) { Put(b, Read(items[0])); b.AddRange(new byte[4]); Put(b, supply24V ? 24f : 0f); }
                        reply = b.ToArray();
                        break;
                    }
                case 553:
                    if (d[2] == 1) { zero[U16(d, 0)] = 0f; zero[U16(d, 0)] = Read(U16(d, 0)); }
                    else zero.Remove(U16(d, 0));
                    break;
                case 554:
                    for (int i = 0; i < 4; i++) items[i] = U16(d, 2 * i);
                    selfTest = 0xFF;
                    break;
                case 555: reply = Poll(d.Length > 1 ? d[1] : 0); break;
                case 556: cjcR0[d[0]] = Transmitter.Float(d, 1); break;
                case 557:
                    {
                        List<byte> b = new List<byte>();
                        foreach (int i in new[] { 0, 1, 2, 3, 4, 5 }) Put(b, cjcR0[i]);
                        reply = b.ToArray();
                        break;
                    }
                case 559: category = d[0]; break;
                case 560: reply = new byte[] { category }; break;
                case 570: selfTest = d[0]; break;
                case 573: case 710: case 991: case 994: case 995: case 999: break;
                case 600:
                    {
                        List<byte> b = new List<byte>();
                        for (int i = 0; i < 8; i++) Put(b, 0.1f);
                        reply = b.ToArray();
                        break;
                    }
                case 711: case 712: calibration[U16(d, 0)] = d; break;
                case 799: calibration.Remove(U16(d, 0)); break;
                case 811: case 812:
                    {
                        byte[] cal;
                        reply = calibration.TryGetValue(U16(d, 0), out cal) ? cal : new byte[0];
                        break;
                    }
                case 713: Array.Copy(d, 2, store, U16(d, 0), Math.Min(d.Length - 2, store.Length - U16(d, 0))); break;
                case 714:
                    reply = new byte[Math.Min(U16(d, 2), store.Length - U16(d, 0))];
                    Array.Copy(store, U16(d, 0), reply, 0, reply.Length);
                    break;
                case 813:
                    {
                        List<byte> b = new List<byte>();
                        for (int i = 0; i < 4; i++) Put(b, 0.05f);
                        reply = b.ToArray();
                        break;
                    }
                case 914: supply24V = d[0] != 0; break;
                case 915: reply = new byte[] { (byte)(supply24V ? 1 : 0) }; break;
                default: status = iCppiTelegramStatus.UnknownCommand; break;
            }
            return new iCppiTelegram(request.Address, request.Code, status, reply);
        }
    }
}
