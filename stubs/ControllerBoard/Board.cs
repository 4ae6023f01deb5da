// Stands in for the temperature controller board: keeps what the program sets (control state,
// setpoint, slew rate, tolerances, reference, manual outputs, calibration records, sensor info and
// serial numbers, FRAM) and moves its block temperature toward the setpoint at the slew rate given,
// reporting stable once the block has stayed within the stability tolerance for the dwell time.
// Its fans run as a working block's: the main fan at the share of its full speed that the board
// asks, the stirrer's cooling fan at its fixed speed, both spinning up over a few seconds.
// Codes and payloads are those ControlCommands and the Controller's LiveData/ControlParams use.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using SelreFen.Conversion;
using SelreFen.Formulae.Temperature.RTDS;
using SelreFen.Protocols.CppiV3;

namespace ControllerBoard
{
    public class Board
    {
        const float Ambient = 23f;
        const byte CalCorrect = (byte)'U';
        const byte CalAdjust = (byte)'F';
        public string StateFile;

        readonly bool high;
        readonly byte[] fram = new byte[8192];
        readonly Dictionary<int, byte[]> calibration = new Dictionary<int, byte[]>();
        readonly Dictionary<int, byte[]> acVoltCalibration = new Dictionary<int, byte[]>();
        string serialNumber = "CB20240001";
        string tag = string.Empty;
        string sensorSN = "PT-0001";
        string barometerSN = string.Empty;
        byte[] sensorInfo;
        byte[] comparison;
        byte[] timeOutAction = new byte[9];
        float[] rangeTransfer;
        readonly float[] pid = { 0.7f, 30f, 2.5f, 45f, 3f, 0.5f };
        byte powerVoltage = 0;
        float coolPwm = 0f, heatingPieceTarget = float.NaN, powerFanPwm = 0f;

        // control state
        byte status = 0;          // ControlStatus.Measure
        byte reference = 0;       // TemperatureReference.Int
        float target = Ambient;
        float slew = 0.1f;        // °C/s
        float stability = 0.05f, dwellMinutes = 5f, targetTolerance = 0.1f;
        float[] manual = new float[7];

        // the block
        float block = Ambient;
        float rate = 0f;          // °C/s of the last step
        DateTime last = DateTime.Now;
        DateTime withinSince = DateTime.MaxValue;
        uint ticks = 0;

        // the fans (rpm): the main fan's target is a share (0..1) of MainFanFullSpeed, as the program
        // reads MainFanTargetSpeed; the stirrer's cooling fan has no target and runs whenever the board is on
        const float MainFanFullSpeed = 4800f, TopFanSpeed = 6000f, FanSpinUpSeconds = 2f;
        float mainFan = 0f, topFan = 0f;

        public Board(bool high)
        {
            this.high = high;
            // FRAM 1792/1796: range lower and upper (°C, little-endian floats).
            WriteFloat(fram, 1792, high ? 33f : -40f);
            WriteFloat(fram, 1796, high ? 660f : 155f);
            rangeTransfer = new float[] { RangeLow, RangeHigh };
            sensorInfo = new byte[20];
            WriteFloat(sensorInfo, 0, 100f);
            WriteFloat(sensorInfo, 4, 3.9083e-3f);
            WriteFloat(sensorInfo, 8, -5.775e-7f);
            WriteFloat(sensorInfo, 12, -4.183e-12f);
            sensorInfo[16] = 0x07; sensorInfo[17] = 0xE8; sensorInfo[18] = 1; sensorInfo[19] = 1;
            comparison = new byte[] { CalCorrect, 0x05, 0x01, 1 }.Concat(Le(400f)).Concat(Le(400f)).Concat(new byte[] { 0x07, 0xE8, 1, 1 }).ToArray();
        }

        float RangeLow { get { return IBitConverter.ToSingle(fram, 1792, true); } }
        float RangeHigh { get { return IBitConverter.ToSingle(fram, 1796, true); } }
        string Kind { get { return high ? "HC" : "LC"; } }
        readonly Loader loader = new Loader();

        static byte[] Le(float f) { return IBitConverter.GetBytes(f, true); }
        static void WriteFloat(byte[] b, int i, float f) { Array.Copy(Le(f), 0, b, i, 4); }
        static float F(byte[] b, int i) { return IBitConverter.ToSingle(b, i, true); }

        public CppiV3Telegram Answer(CppiV3Telegram request)
        {
            byte[] data = request.Block;
            byte[] reply = Handle(request.Code, data);
            return reply == null
                ? request.CreateResponse(CppiV3TelegramStatus.UnknownCommand, null)
                : request.CreateResponse(CppiV3TelegramStatus.OK, reply);
        }

        byte[] Ok { get { return new byte[0]; } }

        byte[] Handle(ushort code, byte[] d)
        {
            switch (code)
            {
                case (ushort)CppiV3Code.GetSerialNumber: return Encoding.ASCII.GetBytes(serialNumber);
                case (ushort)CppiV3Code.SetSerialNumber: serialNumber = Encoding.ASCII.GetString(d); return Ok;
                case (ushort)CppiV3Code.FirmwareVersion: return Encoding.ASCII.GetBytes(string.Format("ALVENEX-{0} {1},{2}", Kind, loader.LoadedVersion ?? "V01.02.03.04", DateTime.Today.ToString("yyyyMMdd")));
                case 0xfd00: case 0xfd03: case 0xfd04: case 0xfd05: case 0xfd06: case 0xfd07: case 0xfd08: return loader.Handle(code, d);
                case (ushort)CppiV3Code.HardwareVersion: return Encoding.ASCII.GetBytes(string.Format("ALVENEX-{0} V01.00_00", Kind));
                case (ushort)CppiV3Code.GetTag: return Encoding.ASCII.GetBytes(tag + "\0");
                case (ushort)CppiV3Code.SetTag: tag = Encoding.ASCII.GetString(d); return Ok;
                case 0x0201: return LiveData(d[0], d.Length >= 5 ? F(d, 1) : float.NaN);
                case 0x0202: return SetControl(d);
                case 0x0203: return Le(RangeLow).Concat(Le(RangeHigh)).ToArray();
                case 0x0204: reference = d[0]; return Ok;
                case 0x0205: coolPwm = F(d, 0); return Ok;
                case 0x0206: timeOutAction = (byte[])d.Clone(); return Ok;
                case 0x0207: return timeOutAction;
                case 0x0208: heatingPieceTarget = F(d, 0); return Ok;
                case 0x0209: comparison = (byte[])d.Clone(); return Ok;
                case 0x020A: return comparison;
                case 0x020B: return Le(rangeTransfer[0]).Concat(Le(rangeTransfer[1])).ToArray();
                case 0x020C: rangeTransfer = new float[] { F(d, 0), F(d, 4) }; return Ok;
                case 0x020D: powerVoltage = d[0]; return Ok;
                case 0x020E: return sensorInfo;
                case 0x020F: sensorInfo = (byte[])d.Clone(); return Ok;
                case 0x0210: return Encoding.ASCII.GetBytes(sensorSN);
                case 0x0211: sensorSN = Encoding.ASCII.GetString(d); return Ok;
                case 0x0212: calibration.Remove(CalCorrect); acVoltCalibration.Remove(CalCorrect); return Ok;
                case 0x0213: return Calibration(calibration, d[0]);
                case 0x0214: calibration[CalCorrect] = FromIncrement(d); return Ok;
                case 0x0215: calibration[d[0]] = (byte[])d.Clone(); return Ok;
                case 0x0216: return Calibration(acVoltCalibration, d[0]);
                case 0x0217: acVoltCalibration[d[0]] = (byte[])d.Clone(); return Ok;
                case 0x0218: return pid.SelectMany(Le).ToArray();
                case 0x0219: return fram.Skip((int)IBitConverter.ToUInt32(d, 0, true)).Take(IBitConverter.ToUInt16(d, 4, true)).ToArray();
                case 0x021A:
                    Array.Copy(d, 6, fram, (int)IBitConverter.ToUInt32(d, 0, true), IBitConverter.ToUInt16(d, 4, true));
                    return Ok;
                case 0x021B: return Encoding.ASCII.GetBytes(string.Format("ALVENEX-{0} LOADER V01.00", Kind));
                case 0x021C: return PowerLiveData();
                case 0x021D: powerFanPwm = F(d, 0); return Ok;
                case 0x023F: barometerSN = Encoding.ASCII.GetString(d).TrimEnd('\0'); return Ok;
                case 0x0240: return Encoding.ASCII.GetBytes(barometerSN.PadRight(20, '\0'));
            }
            return null;
        }

        /// <summary>
        /// ControlParams: status, target, slew (°C/s), stability, dwell (min), target tolerance,
        /// cooling mode, wind break, kp, ki, kd, 7 manual outputs.
        /// </summary>
        byte[] SetControl(byte[] d)
        {
            Step();
            status = d[0];
            target = F(d, 1);
            slew = F(d, 5);
            stability = F(d, 9);
            dwellMinutes = F(d, 13);
            targetTolerance = F(d, 17);
            for (int i = 0; i < manual.Length; i++)
                manual[i] = F(d, 35 + i * 4);
            withinSince = DateTime.MaxValue;
            return new byte[] { status };
        }

        bool Controlling { get { return status == 1 || status == 2; } }

        /// <summary>
        /// The main fan's share of its full speed: as set in manual control, full while the block
        /// cools, half otherwise.
        /// </summary>
        float MainFanTarget { get { return status == 3 ? manual[4] : Controlling && rate < 0 ? 1f : 0.5f; } }

        /// <summary>
        /// Moves the block since the last call: toward the setpoint at the slew rate while
        /// controlling, toward ambient at 0.02 °C/s otherwise.
        /// </summary>
        void Step()
        {
            DateTime now = DateTime.Now;
            float dt = (float)(now - last).TotalSeconds;
            last = now;
            float goal = Controlling ? target : Ambient;
            float speed = Controlling ? Math.Abs(slew) : 0.02f;
            float before = block;
            float delta = goal - block;
            block = Math.Abs(delta) <= speed * dt ? goal : block + Math.Sign(delta) * speed * dt;
            rate = dt > 0 ? (block - before) / dt : 0f;
            float spin = Math.Min(1f, dt / FanSpinUpSeconds);
            mainFan += (MainFanTarget * MainFanFullSpeed - mainFan) * spin;
            topFan += (TopFanSpeed - topFan) * spin;
            if (Controlling && Math.Abs(block - target) <= stability)
            {
                if (withinSince == DateTime.MaxValue) withinSince = now;
            }
            else
                withinSince = DateTime.MaxValue;
            WriteState();
        }

        bool Stable
        {
            get { return withinSince != DateTime.MaxValue && (DateTime.Now - withinSince).TotalSeconds >= dwellMinutes * 60; }
        }

        void WriteState()
        {
            if (StateFile == null) return;
            try
            {
                List<string> lines = File.Exists(StateFile) ? File.ReadAllLines(StateFile).Where(l => !l.StartsWith("block=")).ToList() : new List<string>();
                lines.Add("block=" + block.ToString("F3", CultureInfo.InvariantCulture));
                // Written aside and renamed over the file, so the electrical board stand-in never reads it half written.
                File.WriteAllLines(StateFile + ".new", lines);
                if (File.Exists(StateFile)) File.Replace(StateFile + ".new", StateFile, null);
                else File.Move(StateFile + ".new", StateFile);
            }
            catch (IOException) { }
        }

        /// <summary>
        /// LiveData: header (tick, type, reference, status, flags, exceptions, compressor error),
        /// 37 floats, the calibration block (29 bytes), and for type 1 the diagnosis and control-related blocks.
        /// </summary>
        byte[] LiveData(byte type, float extTemperature)
        {
            Step();
            List<byte> b = new List<byte>();
            b.AddRange(IBitConverter.GetBytes(++ticks, true));
            b.Add(type);
            b.Add(reference);
            b.Add(status);
            b.Add((byte)((Stable ? 1 : 0) | 0x02 | (high ? 0 : 0x04) | 0x08));
            b.Add(0);
            b.Add(0);
            bool heating = Controlling && rate > 0, cooling = Controlling && rate < 0;
            float power = status == 3 ? manual[1] : heating ? 1f : cooling ? -1f : Controlling ? 0.1f : 0f;
            // The internal heater draws 8.33 A from the 24 V supply at full duty (as the program checks its current).
            float intHeating = status == 3 ? manual[1] : heating ? 1 : 0;
            float[] f =
            {
                target, block, block, block, extTemperature, slew, rate, target, block, Ambient, Ambient, block,
                status == 3 ? manual[2] : 0, status == 3 ? manual[2] : 0, topFan, 0, 0,
                status == 3 ? manual[0] : heating ? 1 : 0, intHeating, coolPwm, heatingPieceTarget,
                cooling && !high ? 50 : 0, cooling && !high ? 50 : 0, Ambient + 20, Ambient - 10, Ambient + 15, cooling && !high ? 2.5f : 0,
                MainFanTarget, mainFan, status == 3 ? manual[3] : 0, status == 3 ? manual[3] * 3000 : 0,
                220f, 50f, heating ? 2.2f : 0, 24f, intHeating * 8.33f, power
            };
            foreach (float v in f) b.AddRange(Le(v));
            // Calibration block (CalibrationLiveData.Parse reads it high byte first).
            float r = Pt100(block);
            foreach (float v in new float[] { r, 0f, r, 0f, 220f }) b.AddRange(IBitConverter.GetBytes(v, false));
            b.Add(1);
            b.AddRange(IBitConverter.GetBytes(1.0f, false));
            b.AddRange(IBitConverter.GetBytes(0f, false));
            if (type == 1)
            {
                // The over-temperature sense voltage, ratio resistance and constant current sit inside their normal bands (DiagnosisParams).
                foreach (float v in new float[] { 12f, 5f, high ? 1.319f : 0.833f, Ambient + 5, 3.3f, Ambient + 15, 0.5f, 1500f, 0.5f, 1500f, 2.4f, 0.5f, 1.5f, 0.5f, 0f, 0f })
                    b.AddRange(Le(v));
                b.AddRange(new byte[6 + 16]);
                // Control-related block: valve opening, main fan, suction/exhaust pressure (MPa) and temperatures, return and air inlet, air pressure (kPa).
                bool compressor = cooling && !high;
                foreach (float v in new float[] { compressor ? 0.4f : 0f, f[28], compressor ? 0.25f : 0.6f, compressor ? 1.5f : 0.6f, f[24], f[23], Ambient + 5, Ambient, 101.3f })
                    b.AddRange(Le(v));
            }
            return b.ToArray();
        }

        byte[] PowerLiveData()
        {
            bool heating = Controlling && rate > 0;
            List<byte> b = new List<byte>();
            foreach (float v in new float[] { 220f, 50f, heating ? 2.2f : 0, heating ? 480f : 0, powerFanPwm * 3000 })
                b.AddRange(Le(v));
            b.AddRange(Encoding.ASCII.GetBytes("ALVENEX-PW V01.00.00.01,ALVENEX-PW V01.00_00"));
            return b.ToArray();
        }

        /// <summary>
        /// A stored calibration record of the asked type, or the factory default: one point per
        /// 50 °C over the range, no correction, dated 2024-01-01.
        /// </summary>
        byte[] Calibration(Dictionary<int, byte[]> store, byte type)
        {
            byte[] stored;
            if (store.TryGetValue(type, out stored))
                return stored;
            List<float> points = new List<float>();
            for (float p = (float)Math.Ceiling(RangeLow / 50) * 50; p <= RangeHigh; p += 50) points.Add(p);
            List<byte> b = new List<byte> { type, 0x05, 0x01, (byte)points.Count };
            for (int k = 0; k < 3; k++) foreach (float p in points) b.AddRange(Le(p));
            b.AddRange(new byte[] { 0x07, 0xE8, 1, 1 });
            return b.ToArray();
        }

        /// <summary>
        /// An increment record (points, displays, date) stored as a full record whose actuals are
        /// the points.
        /// </summary>
        static byte[] FromIncrement(byte[] d)
        {
            int n = d[3];
            List<byte> b = new List<byte> { CalCorrect, d[1], d[2], d[3] };
            b.AddRange(d.Skip(4).Take(n * 4));
            b.AddRange(d.Skip(4).Take(n * 4));
            b.AddRange(d.Skip(4 + n * 4));
            return b.ToArray();
        }

        static float Pt100(float t)
        {
            double a = RTD.PT3850_A, b = RTD.PT3850_B, c = t < 0 ? RTD.PT3850_C : 0;
            return (float)(100 * (1 + a * t + b * t * t + c * (t - 100) * t * t * t));
        }
    }
}
