/*
 * Keeps the running, controlling and four temperature-band totals for the whole process in one
 * shared instance. On first access it restores them from the last line of the statistics file, so
 * totals carry over between runs. TimeStatisticsLog adds 5 s to each total per timer tick through
 * these setters and appends the totals back to the same file as hours. Because the file is both
 * the store and the source, its field order must match between writer and reader.
 */
using System;
using System.IO;
using ALVENEX.Module.Controller;
using ALVENEX.Core;
namespace ALVENEX.UI.Base.Application
{
    /// <summary>
    /// 开机时间统计
    /// </summary>
    public class WorkingTime
    {
        private TimeSpan runningTime = new TimeSpan(0L);

        public TimeSpan RunningTime
        {
            get { return runningTime; }
            set { runningTime = value; }
        }

        private TimeSpan controlingTime = new TimeSpan(0L);

        public TimeSpan ControlingTime
        {
            get { return controlingTime; }
            set { controlingTime = value; }
        }

        /// <summary>
        /// The meaning of Time1-Time4 depends on the controller type. Low-temperature units count
        /// readings below -25, below -10, below 30, and at or above 140. Other units count readings
        /// at or above 50, 100, 150 and 200.
        /// </summary>
        private TimeSpan time1 = new TimeSpan(0L);

        public TimeSpan Time1
        {
            get { return time1; }
            set { time1 = value; }
        }

        private TimeSpan time2 = new TimeSpan(0L);

        public TimeSpan Time2
        {
            get { return time2; }
            set { time2 = value; }
        }

        private TimeSpan time3 = new TimeSpan(0L);

        public TimeSpan Time3
        {
            get { return time3; }
            set { time3 = value; }
        }

        private TimeSpan time4 = new TimeSpan(0L);

        public TimeSpan Time4
        {
            get { return time4; }
            set { time4 = value; }
        }

        private static WorkingTime _entity = null;

        private static object syncObject = new object();

        /// <summary>
        /// The inner null test stops two threads that both saw null from each running the file
        /// restore. TimeStatisticsLog reads Time1 before deleting an oversized file, which forces
        /// this restore to happen first.
        /// </summary>
        public static WorkingTime Entity
        {
            get
            {
                if (_entity == null)
                {
                    lock (syncObject)
                    {
                        if (_entity == null)
                        {
                            _entity = new WorkingTime();
                        }
                    }
                }
                return _entity;
            }
        }

        /// <summary>
        /// Only the final line matters, as each logged line carries complete totals rather than
        /// increments.
        /// </summary>
        public WorkingTime()
        {
            // Fields are assigned in order. A parse error at time3 therefore keeps the run,
            // control, time1 and time2 values already restored, and leaves time3 and time4 at
            // zero.
            try
            {
                //获取统计时间
                if (File.Exists(TimeStatisticsLog.StatisticPath))
                {
                    // If the file is empty, curLine stays empty and has no "Hour" marker, so every
                    // total starts from zero.
                    string curLine = string.Empty;
                    using (StreamReader sr = new StreamReader(TimeStatisticsLog.StatisticPath))
                    {
                        // The whole file is read to reach its last line, which can take up to
                        // about a megabyte because of the size cap in TimeStatisticsLog.
                        while (!sr.EndOfStream)
                        {
                            curLine = sr.ReadLine();
                        }
                    }
                    //获取最后一行的信息
                    string[] tempInfo;
                    // Both controller types parse the same six positions. Only what the four band
                    // fields mean differs.
                    if (Controller.Entity.ControllerType == ControllerType.LowTemperatureDryBlock)
                    {
                        // A line is parsed only if it has the "Hour" marker; fields after '#' are
                        // read by position, so 1-6 must stay Run, Control, then bands 1-4, in the
                        // order they are written.
                        if (curLine.Contains("Hour"))
                        {
                            tempInfo = curLine.Split('#');
                            // Takes the text after the first ':', e.g. "Run:12.50" gives 12.5
                            // hours.
                            runningTime = TimeSpan.FromHours(double.Parse(tempInfo[1].Split(':')[1]));
                            controlingTime = TimeSpan.FromHours(double.Parse(tempInfo[2].Split(':')[1]));
                            time1 = TimeSpan.FromHours(double.Parse(tempInfo[3].Split(':')[1]));
                            time2 = TimeSpan.FromHours(double.Parse(tempInfo[4].Split(':')[1]));
                            time3 = TimeSpan.FromHours(double.Parse(tempInfo[5].Split(':')[1]));
                            time4 = TimeSpan.FromHours(double.Parse(tempInfo[6].Split(':')[1]));
                        }
                    }
                    else
                    {
                        if (curLine.Contains("Hour"))
                        {
                            tempInfo = curLine.Split('#');
                            runningTime = TimeSpan.FromHours(double.Parse(tempInfo[1].Split(':')[1]));
                            controlingTime = TimeSpan.FromHours(double.Parse(tempInfo[2].Split(':')[1]));
                            time1 = TimeSpan.FromHours(double.Parse(tempInfo[3].Split(':')[1]));
                            time2 = TimeSpan.FromHours(double.Parse(tempInfo[4].Split(':')[1]));
                            time3 = TimeSpan.FromHours(double.Parse(tempInfo[5].Split(':')[1]));
                            time4 = TimeSpan.FromHours(double.Parse(tempInfo[6].Split(':')[1]));
                        }
                    }
                }
            }
            catch
            {

            }
        }
    }
}
