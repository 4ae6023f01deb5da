/*
 * Accumulates operating-time statistics for the controller and appends them to a text file in the
 * SD-card diagnosis folder. The single instance from Entity prepares the file in its constructor.
 * Start then runs a System.Threading.Timer whose callback adds 5000 ms on each tick to the
 * running, controlling and four temperature-band totals held on WorkingTime.Entity. Every 60
 * ticks, the callback appends one line of those totals in hours. The band thresholds are chosen
 * once in Start from the controller type.
 */
using System;
using System.IO;
using System.Threading;
using ALVENEX.Module.Controller;
using ALVENEX.Core;

namespace ALVENEX.UI.Base.Application
{
    /// <summary>
    /// 时间统计数据记录
    /// </summary>
    public class TimeStatisticsLog
    {
        /// <summary>
        /// Static and public, so it is computed once from FilePath.SDCardDiagnosis when the class
        /// is first used.
        /// </summary>
        public static string StatisticPath = string.Format("{0}//TimeStatistics.txt", FilePath.SDCardDiagnosis);

        private static TimeStatisticsLog _entity = null;
        private static readonly object _instanceLock = new object();
        
        /// <summary>
        /// 获取当前类的唯一实例
        /// </summary>
        public static TimeStatisticsLog Entity
        {
            // Double-checked locking: the outer null test skips the lock once the instance exists,
            // and the inner test stops two threads that both passed the outer test from each
            // creating one.
            get
            {
                if (_entity == null)
                {
                    lock (_instanceLock)
                    {
                        if (_entity == null)
                            _entity = new TimeStatisticsLog();
                    }
                }
                return _entity;
            }
        }

        private Timer RunningTimeLogTimer = null;
        //60s时记录一次Log
        private const int LogTriggerTimes = 60;
        /// <summary>
        /// Starting at the trigger value makes the first tick write a line at once, since 60
        /// becomes 61 and passes the &gt;= test.
        /// </summary>
        private int logTimes = LogTriggerTimes;
        //5s触发一次
        private int statisticsInternel = 5000;
        /// <summary>
        /// 开机时间统计
        /// </summary>
        public TimeStatisticsLog()
        {
            // The directory and an empty file are created up front so the tick callbacks can
            // always open the file for appending.
            if (!Directory.Exists(FilePath.SDCardDiagnosis))
            {
                Directory.CreateDirectory(FilePath.SDCardDiagnosis);
            }
            if (!File.Exists(StatisticPath))
            {
                using (File.Create(StatisticPath))
                {

                }
            }
            else
            {
                // Files larger than 1024², or 1,048,576 bytes, are deleted and recreated empty, so
                // earlier lines are lost rather than trimmed.
                FileInfo fileInfo = new FileInfo(StatisticPath);
                //文件最大为1024K
                if (fileInfo.Length > Math.Pow(1024, 2))
                {
                    double time1 = WorkingTime.Entity.Time1.TotalHours;
                    File.Delete(StatisticPath);
                    using (File.Create(StatisticPath))
                    {

                    }
               }
            }
        }

        /// <summary>
        /// 统计器开始工作
        /// </summary>
        public void Start()
        {
            if (Controller.Entity.ControllerType == ControllerType.LowTemperatureDryBlock)
            {
                // A due time of 0 fires the first tick immediately, then every 5000 ms on a
                // thread-pool thread.
                RunningTimeLogTimer = new System.Threading.Timer(RunningTimeLogTimer_TickLow, null, 0, statisticsInternel);
            }
            else
            {
                RunningTimeLogTimer = new System.Threading.Timer(RunningTimeLogTimer_TickHigh, null, 0, statisticsInternel);
            }
        }

       /// <summary>
       /// 低温阀门温区统计
       /// </summary>
       /// <param name="sender"></param>
        private void RunningTimeLogTimer_TickLow(object sender)
        {
            try
            {
                // Each tick credits the full interval, so the totals count ticks × 5 s rather than
                // measured wall time.
                WorkingTime.Entity.RunningTime += new TimeSpan(0, 0, 0, 0, statisticsInternel);
                if (Controller.Entity.IsControlling)
                {
                    WorkingTime.Entity.ControlingTime += new TimeSpan(0, 0, 0, 0, statisticsInternel);
                }
                // The bands overlap: a reading of -30 adds to Time1, Time2 and Time3, because each
                // band counts every reading below its own limit.
                if (Controller.Entity.Livedata.Temperature < -25)
                {
                    WorkingTime.Entity.Time1 += new TimeSpan(0, 0, 0, 0, statisticsInternel);
                }
                if (Controller.Entity.Livedata.Temperature < -10)
                {
                    WorkingTime.Entity.Time2 += new TimeSpan(0, 0, 0, 0, statisticsInternel);
                }
                if (Controller.Entity.Livedata.Temperature < 30)
                {
                    WorkingTime.Entity.Time3 += new TimeSpan(0, 0, 0, 0, statisticsInternel);
                }
                if (Controller.Entity.Livedata.Temperature >= 140)
                {
                    WorkingTime.Entity.Time4 += new TimeSpan(0, 0, 0, 0, statisticsInternel);
                }
                // After the first write the counter restarts at 0, so later lines come every 60
                // ticks, which is 60 × 5 s = 300 s.
                logTimes++;
                if (logTimes >= LogTriggerTimes)
                {
                    using (StreamWriter sw = new StreamWriter(StatisticPath, true))
                    {
                        sw.AutoFlush = true;
                        // Each line starts with the date and hour followed by "Unit:Hour", then
                        // the running totals in hours to two decimals, separated by '#'.
                        sw.WriteLine(string.Format("{0}#Run:{1:F2}#Control:{2:F2}#Below-25:{3:F2}#Below-10:{4:F2}#Below30:{5:F2}#Over140:{6:F2}", DateTime.Now.ToString("yyyy-MM-dd-HH") + "Unit:Hour",
                            WorkingTime.Entity.RunningTime.TotalHours, WorkingTime.Entity.ControlingTime.TotalHours,
                            WorkingTime.Entity.Time1.TotalHours, WorkingTime.Entity.Time2.TotalHours, WorkingTime.Entity.Time3.TotalHours, WorkingTime.Entity.Time4.TotalHours));
                    }
                    logTimes = 0;
                }
            }
            catch
            {
                // Any failure, in the updates or in the write, resets the counter, so the next
                // write attempt waits another 60 ticks.
                logTimes = 0;
            }
        }

        /// <summary>
        /// 高温阀门温区统计
        /// </summary>
        /// <param name="sender"></param>
        private void RunningTimeLogTimer_TickHigh(object sender)
        {
            try
            {
                WorkingTime.Entity.RunningTime += new TimeSpan(0, 0, 0, 0, statisticsInternel);
                if (Controller.Entity.IsControlling)
                {
                    WorkingTime.Entity.ControlingTime += new TimeSpan(0, 0, 0, 0, statisticsInternel);
                }
                // As in the low-temperature case, the bands are cumulative: a reading of 250 adds
                // to all four counters, and a reading of 120 adds to Time1 and Time2.
                if (Controller.Entity.Livedata.Temperature >= 50)
                {
                    WorkingTime.Entity.Time1 += new TimeSpan(0, 0, 0, 0, statisticsInternel);
                }
                if (Controller.Entity.Livedata.Temperature >= 100)
                {
                    WorkingTime.Entity.Time2 += new TimeSpan(0, 0, 0, 0, statisticsInternel);
                }
                if (Controller.Entity.Livedata.Temperature >= 150)
                {
                    WorkingTime.Entity.Time3 += new TimeSpan(0, 0, 0, 0, statisticsInternel);
                }
                if (Controller.Entity.Livedata.Temperature >= 200)
                {
                    WorkingTime.Entity.Time4 += new TimeSpan(0, 0, 0, 0, statisticsInternel);
                }
                logTimes++;
                if (logTimes >= LogTriggerTimes)
                {
                    using (StreamWriter sw = new StreamWriter(StatisticPath, true))
                    {
                        sw.AutoFlush = true;
                        // The line matches the low-temperature format, but the band labels name
                        // the high-temperature thresholds.
                        sw.WriteLine(string.Format("{0}#Run:{1:F2}#Control:{2:F2}#Over50:{3:F2}#Over100:{4:F2}#Over150:{5:F2}#Over200:{6:F2}", DateTime.Now.ToString("yyyy-MM-dd-HH") + "Unit:Hour",
                            WorkingTime.Entity.RunningTime.TotalHours, WorkingTime.Entity.ControlingTime.TotalHours,
                            WorkingTime.Entity.Time1.TotalHours, WorkingTime.Entity.Time2.TotalHours, WorkingTime.Entity.Time3.TotalHours, WorkingTime.Entity.Time4.TotalHours));
                    }
                    logTimes = 0;
                }
            }
            catch
            {
                // A failure here likewise delays the next line by a full 60 ticks.
                logTimes = 0;
            }
        }

    }
}
