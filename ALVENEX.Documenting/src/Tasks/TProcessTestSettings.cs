/*
 * Describes a process test run: its mode, how often it repeats, its dwell and reading timing, and
 * up to two sets of TPoints. Implicit operators convert to and from DIProcessTestSettings, so the
 * settings can be handed to storage code without an explicit call. DIProcessTestSettings'
 * constructor and its ToTPoints method do the point conversion. The constructors never leave a
 * point list null, because a null argument keeps the empty list the field starts with.
 */
using System.Collections.Generic;
using ALVENEX.Documenting.Serialization.DITasks;
using ALVENEX.Documenting.Types;

namespace ALVENEX.Documenting.Tasks
{
    /// <summary>
    /// How the process (indication) test of a task runs: its points, how often it is repeated, how
    /// long each point is held and how many readings are taken at it.
    /// </summary>
    public class TProcessTestSettings
    {
        private ProcessMode _processMode;
        private ushort _repeats = 1;
        private int _dwellTimeSeconds;
        private int _readingTimes = 1;
        private int _readingIntervalSeconds = 1;
        private List<TPoint> _firstTestPoints = new List<TPoint>();
        private List<TPoint> _secondTestPoints = new List<TPoint>();

        public ProcessMode ProcessMode { get { return _processMode; } set { _processMode = value; } }
        public ushort Repeats { get { return _repeats; } set { _repeats = value; } }
        public int DwellTimeSeconds { get { return _dwellTimeSeconds; } set { _dwellTimeSeconds = value; } }
        public int ReadingTimes { get { return _readingTimes; } set { _readingTimes = value; } }
        public int ReadingIntervalSeconds { get { return _readingIntervalSeconds; } set { _readingIntervalSeconds = value; } }
        public List<TPoint> FirstTestPoints { get { return _firstTestPoints; } set { _firstTestPoints = value; } }
        public List<TPoint> SecondTestPoints { get { return _secondTestPoints; } set { _secondTestPoints = value; } }

        /// <summary>
        /// This single-instrument form leaves SecondTestPoints as an empty list.
        /// </summary>
        public TProcessTestSettings(ProcessMode processMode, ushort repeats, int dwellTimeSeconds, int readingTimes,
            int readingIntervalSeconds, List<TPoint> firstTestPoints = null)
        {
            ProcessMode = processMode;
            Repeats = repeats;
            DwellTimeSeconds = dwellTimeSeconds;
            ReadingTimes = readingTimes;
            ReadingIntervalSeconds = readingIntervalSeconds;
            if (firstTestPoints != null)
                FirstTestPoints = firstTestPoints;
        }

        /// <summary>
        /// Two instruments, each with its own test points.
        /// </summary>
        public TProcessTestSettings(ProcessMode processMode, ushort repeats, int dwellTimeSeconds, int readingTimes,
            int readingIntervalSeconds, List<TPoint> firstTestPoints, List<TPoint> secondTestPoints)
            : this(processMode, repeats, dwellTimeSeconds, readingTimes, readingIntervalSeconds, firstTestPoints)
        {
            // Runs after the chained constructor. A null secondTestPoints, like a null
            // firstTestPoints there, keeps the empty list.
            if (secondTestPoints != null)
                SecondTestPoints = secondTestPoints;
        }

        public static implicit operator DIProcessTestSettings(TProcessTestSettings settings)
        {
            // Null maps to null instead of reaching the DIProcessTestSettings constructor, which
            // reads members of its argument.
            return settings == null ? null : new DIProcessTestSettings(settings);
        }

        public static implicit operator TProcessTestSettings(DIProcessTestSettings diSettings)
        {
            if (diSettings == null)
                return null;
            // ToTPoints never returns null, so both point lists come back as lists even when the
            // stored ones were null. SecondTestPoints is set after the object is built.
            TProcessTestSettings settings = new TProcessTestSettings(diSettings.ProcessMode, diSettings.Repeats, diSettings.DwellTimeSeconds,
                diSettings.ReadingTimes, diSettings.ReadingIntervalSeconds, DIProcessTestSettings.ToTPoints(diSettings.FirstTestPoints));
            settings.SecondTestPoints = DIProcessTestSettings.ToTPoints(diSettings.SecondTestPoints);
            return settings;
        }
    }
}
