using ALVENEX.Documenting.Types;

namespace ALVENEX.UI.Documenting.Tasks.Profile
{
    /// <summary>
    /// What every task (test) profile keeps: the name of a new task, how the process test runs
    /// (stroke, repeats, dwell time, readings and their interval), how the controller runs
    /// (reference, offset, speed) and when the source and the device count as stable. Each
    /// category's profile adds its own settings and is saved as JSON under Profiles\task\test.
    /// </summary>
    public abstract class TaskProfile
    {
        private string _name;
        public string Name { get { return _name; } set { _name = value; } }

        private ProcessMode _stroke;
        public ProcessMode Stroke { get { return _stroke; } set { _stroke = value; } }

        private int _repeat;
        public int Repeat { get { return _repeat; } set { _repeat = value; } }

        private int _dwellTime;
        public int DwellTime { get { return _dwellTime; } set { _dwellTime = value; } }

        private int _readingTimes;
        public int ReadingTimes { get { return _readingTimes; } set { _readingTimes = value; } }

        private int _readingInterval;
        public int ReadingInterval { get { return _readingInterval; } set { _readingInterval = value; } }

        private byte _controllerRefType;
        public byte ControllerRefType { get { return _controllerRefType; } set { _controllerRefType = value; } }

        private double _controlOffset;
        public double ControlOffset { get { return _controlOffset; } set { _controlOffset = value; } }

        private double _controlSpeed;
        public double ControlSpeed { get { return _controlSpeed; } set { _controlSpeed = value; } }

        private int _stableTime;
        public int StableTime { get { return _stableTime; } set { _stableTime = value; } }

        private double _stability;
        public double Stability { get { return _stability; } set { _stability = value; } }

        private int _deviceStableTime;
        public int DeviceStableTime { get { return _deviceStableTime; } set { _deviceStableTime = value; } }

        private double[] _firstSetpoints;
        public double[] FirstSetpoints { get { return _firstSetpoints; } set { _firstSetpoints = value; } }

        private double[] _secondSetpoints;
        public double[] SecondSetpoints { get { return _secondSetpoints; } set { _secondSetpoints = value; } }

        private double _deviceStability;
        public double DeviceStability { get { return _deviceStability; } set { _deviceStability = value; } }
    }
}
