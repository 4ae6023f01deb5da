/*
 * Holds the process test settings in a protobuf-net contract and builds them from a
 * TProcessTestSettings, turning each test point into a DIPoint. ToTPoints does the reverse for the
 * point lists and is called by the implicit operator in TProcessTestSettings, so settings can go
 * to storage and come back. The fields start at the same defaults as in TProcessTestSettings, so a
 * new empty instance and a new settings object agree.
 */
using System.Collections.Generic;
using ProtoBuf;
using SelreFen.Application.Core;
using ALVENEX.Documenting.Tasks;
using ALVENEX.Documenting.Types;

namespace ALVENEX.Documenting.Serialization.DITasks
{
    /// <summary>
    /// The stored form of TProcessTestSettings.
    /// </summary>
    [ProtoContract]
    public class DIProcessTestSettings
    {
        private ProcessMode _processMode;
        private ushort _repeats = 1;
        private int _dwellTimeSeconds;
        private int _readingTimes = 1;
        private int _readingIntervalSeconds = 1;
        private List<DIPoint> _firstTestPoints = new List<DIPoint>();
        private List<DIPoint> _secondTestPoints = new List<DIPoint>();

        /// <summary>
        /// IsRequired makes protobuf-net write a value even when it is zero. Without it a stored
        /// Repeats of 0 would be left out and read back as the initializer's 1; ReadingTimes and
        /// ReadingIntervalSeconds need this for the same reason.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public ProcessMode ProcessMode { get { return _processMode; } set { _processMode = value; } }
        [ProtoMember(2, IsRequired = true)]
        public ushort Repeats { get { return _repeats; } set { _repeats = value; } }
        [ProtoMember(3)]
        public int DwellTimeSeconds { get { return _dwellTimeSeconds; } set { _dwellTimeSeconds = value; } }
        [ProtoMember(4, IsRequired = true)]
        public int ReadingTimes { get { return _readingTimes; } set { _readingTimes = value; } }
        [ProtoMember(5, IsRequired = true)]
        public int ReadingIntervalSeconds { get { return _readingIntervalSeconds; } set { _readingIntervalSeconds = value; } }
        [ProtoMember(6)]
        public List<DIPoint> FirstTestPoints { get { return _firstTestPoints; } set { _firstTestPoints = value; } }
        [ProtoMember(7)]
        public List<DIPoint> SecondTestPoints { get { return _secondTestPoints; } set { _secondTestPoints = value; } }

        public DIProcessTestSettings()
        {
        }

        public DIProcessTestSettings(TProcessTestSettings settings)
        {
            ProcessMode = settings.ProcessMode;
            Repeats = settings.Repeats;
            DwellTimeSeconds = settings.DwellTimeSeconds;
            ReadingTimes = settings.ReadingTimes;
            ReadingIntervalSeconds = settings.ReadingIntervalSeconds;
            // A null source list keeps the empty list from the field initializer, so both point
            // lists are non-null after this constructor.
            if (settings.FirstTestPoints != null)
                FirstTestPoints = settings.FirstTestPoints.ConvertAll(point => new DIPoint(point));
            if (settings.SecondTestPoints != null)
                SecondTestPoints = settings.SecondTestPoints.ConvertAll(point => new DIPoint(point));
        }

        /// <summary>
        /// Always returns a new list, empty for a null input. Each TPoint gets a TValue rebuilt
        /// from SetValue and SetValueDecimals and keeps the stored IsValid.
        /// </summary>
        internal static List<TPoint> ToTPoints(List<DIPoint> diPoints)
        {
            List<TPoint> points = new List<TPoint>();
            if (diPoints != null)
            {
                foreach (DIPoint diPoint in diPoints)
                    points.Add(new TPoint(diPoint.Id, new TValue(diPoint.SetValue, diPoint.SetValueDecimals)) { IsValid = diPoint.IsValid });
            }
            return points;
        }
    }
}
