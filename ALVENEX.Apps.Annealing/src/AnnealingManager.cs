/*
 * Runs one annealing cycle on the shared controller behind Controller.Entity: heat to the
 * annealing temperature, hold it for the configured time, cool to the cooling temperature, then
 * hand the controller back. Start resets the countdown and launches Running on a worker thread,
 * which checks the current AnnealingProcess stage about every half second and advances it. The
 * move from Heating to Annealing, and one way out of Coooling, come only from OnTargetArrival, the
 * arrival callback handed to the controller. Each stage change raises OnAnnealingProcessChange,
 * and a heating or cooling command that fails three times raises OnAnnealingFail and ends the run.
 */
using ALVENEX.Module.Controller;
using System;
using System.Text;
using System.Threading;

namespace ALVENEX.Apps.Annealing
{
    public class AnnealingManager
    {
        /// <summary>
        /// Rate per minute handed to the controller both for the climb to annealingValue and for
        /// the controlled descent to coolValue.
        /// </summary>
        const double RatePreMintueFast = 30;
        /// <summary>
        /// 进入稳定状态容忍的抖动。
        /// </summary>
        const double Stability = 0.5f;

        /// <summary>
        /// 进入稳定状态   持续时间。暂时没用
        /// </summary>
        const int StabilityTime = 1;

        /// <summary>
        /// 最后阶段的，容忍温度差
        /// </summary>
        const double TargetDeviation = 0.5;

        /// <summary>
        ///退后时的直接结束临界点
        /// </summary>
        private double CriticalT = 50;

        /// <summary>
        /// The setter raises OnAnnealingProcessChange on the assigning thread, and only when the
        /// stage really differs, so assigning Ready again on a failure path fires nothing.
        /// </summary>
        public AnnealingProcess Status
        {
            get
            {
                return status;
            }
            set
            {
                if (status != value)
                {
                    status = value;
                    if (OnAnnealingProcessChange != null)
                    {
                        OnAnnealingProcessChange(value);
                    }
                }
            }
        }

        private AnnealingProcess status = AnnealingProcess.Ready;

        /// <summary>
        /// 工作状态中
        /// </summary>
        private Thread runningThread = null;

        /// <summary>
        /// These defaults are replaced by the constructor; 4 * 60 * 60 is 14400 seconds.
        /// </summary>
        private double annealingValue = 660;
        private int totalSeconds = 4 * 60 * 60;
        /// <summary>
        /// Seconds left of the hold: stays at totalSeconds until the hold begins, is recomputed
        /// from AnnealingStart while annealing, and is clamped to 0 at the end.
        /// </summary>
        private int restSeconds = 4 * 60 * 60;
        private double coolValue = 480;

        /// <summary>
        ///  0：自然冷（温控快速降温到退火后温度）；1退火结束温度自然降温（backValue）至退火后温度compelete）
        /// </summary>
        private int coolRate = 0;

        /// <summary>
        /// Loop flag for the worker, cleared by Stop, Dispose and a restarting Start; it is checked
        /// between 100 ms sleeps, so a stop is noticed quickly.
        /// </summary>
        private bool isRunning = false;

        /// <summary>
        /// Set by OnTargetArrival when the controlled descent reports arrival; Start clears it so a
        /// previous run cannot end the next run's cooling early.
        /// </summary>
        private bool isArriveCoolT = false;

        /// <summary>
        /// Moment the hold began, taken in OnTargetArrival when heating arrives; the countdown is
        /// measured from it.
        /// </summary>
        private DateTime AnnealingStart = DateTime.MinValue;

        #region 事件

        /// <summary>
        /// 设备正确运行，但当前状态改变时触发此事件
        /// </summary>
        public event OnAnnealingProcessChanged OnAnnealingProcessChange;

        /// <summary>
        /// 设备异常停止时触发此事件
        /// </summary>
        public event OnAnnealingFailer OnAnnealingFail;

        #endregion 事件

        /// <summary>
        /// Only copies the configuration; nothing is sent to the controller until Start.
        /// </summary>
        public AnnealingManager(AnnealingConfig config)
        {
            annealingValue = config.AnnealingTemperature;
            coolValue = config.CoolingTemperature;
            totalSeconds = (int)config.AnnealingTime.TotalSeconds;
            coolRate = config.CoolingRate;
            restSeconds = totalSeconds;
        }

        public void Start()
        {
            // An earlier run is torn down first: its loop flag is cleared, it gets 200 ms, and
            // then it is aborted whatever its state.
            if (runningThread != null)
            {
                isRunning = false;
                Thread.Sleep(200);
                runningThread.Abort();
                runningThread = null;
            }

            //退火测试必需一口气运行完毕

            restSeconds = totalSeconds;

            // Ready makes the worker issue the heating command on its first pass.
            Status = AnnealingProcess.Ready;
            isRunning = true;
            isArriveCoolT = false;

            runningThread = new Thread(Running);
            runningThread.Start();
        }

        /// <summary>
        /// Its effect depends on the stage at the moment the controller calls it; an arrival in any
        /// stage other than Heating or Coooling changes nothing.
        /// </summary>
        private void OnTargetArrival(double value, int delay)
        {
            if (Status == AnnealingProcess.Heating)
            {
                Status = AnnealingProcess.Annealing;
                AnnealingStart = DateTime.Now;
            }
            else if (Status == AnnealingProcess.Coooling)
            {
                isArriveCoolT = true;
            }
        }

        public void Running()
        {
            // Cleared so a start time from an earlier run is never used before heating arrives.
            AnnealingStart = DateTime.MinValue;
            while (isRunning)
            {
                switch (Status)
                {
                    case AnnealingProcess.Ready:
                        // Up to three tries, one second apart, to begin heating at 30 per minute;
                        // the Annealing case uses the same pattern for cooling.
                        for (int j = 0; j < 3; j++)
                        {
                            if (Controller.Entity.SetTargetValue(annealingValue, RatePreMintueFast,0, OnTargetArrival, 1, Stability, Stability))
                            {
                                Status = AnnealingProcess.Heating;
                                break;
                            }
                            Thread.Sleep(1000);
                        }
                        // Still Ready means all three tries failed, so the failure is reported,
                        // the controller goes back to measurement and the worker ends at Ready.
                        if (Status == AnnealingProcess.Ready)
                        {
                            //退火失败
                            if (OnAnnealingFail != null)
                            {
                                OnAnnealingFail(AnnealingProcess.Ready, Resources.StringsManager.GetString("Applications_Annealing_ControlFail_Heating"));
                            }
                            Controller.Entity.SetMeasure();
                            Status = AnnealingProcess.Ready;
                            return;
                        }
                        break;

                    case AnnealingProcess.Heating:
                        // Nothing to do here; the worker idles until OnTargetArrival moves the
                        // stage to Annealing.
                        break;

                    case AnnealingProcess.Annealing:
                        // Example: totalSeconds 14400 and 3600.7 s elapsed gives 14400 - 3600 =
                        // 10800 seconds left, because the cast truncates.
                        TimeSpan ts = DateTime.Now - AnnealingStart;
                        restSeconds = totalSeconds - (int)ts.TotalSeconds;
                        if (restSeconds <= 0)
                        {
                            //退火结束
                            restSeconds = 0;
                            for (int j = 0; j < 3; j++)
                            {
                                // coolRate 1 hands the controller back to measurement so the
                                // furnace cools on its own; any other value drives a controlled
                                // descent to coolValue.
                                if (coolRate == 1)
                                {
                                    if (Controller.Entity.SetMeasure())
                                    {
                                        Status = AnnealingProcess.Coooling;
                                        break;
                                    }
                                }
                                else
                                {
                                    // The controlled descent to coolValue at 30 per minute
                                    // (0.5 per second); the controller takes the rate per minute.
                                    double k = RatePreMintueFast;
                                    if (Controller.Entity.SetTargetValue(coolValue, k, 0, OnTargetArrival, 1, Stability, Stability))
                                    {
                                        Status = AnnealingProcess.Coooling;
                                        break;
                                    }
                                }
                                Thread.Sleep(1000);
                            }
                            // Still Annealing means no cooling command succeeded; this is reported
                            // like the heating failure, and the run ends at Ready.
                            if (Status == AnnealingProcess.Annealing)
                            {
                                //退火失败
                                if (OnAnnealingFail != null)
                                {
                                    OnAnnealingFail(AnnealingProcess.Annealing, Resources.StringsManager.GetString("Applications_Annealing_ControlFail_Cooling"));
                                }
                                Controller.Entity.SetMeasure();
                                Status = AnnealingProcess.Ready;
                                return;
                            }
                        }
                        break;

                    case AnnealingProcess.Coooling:
                        // Set only by the arrival callback of the controlled descent.
                        if (isArriveCoolT)
                        {
                            Status = AnnealingProcess.Compelete;
                        }
                        else
                        {
                            // Covers natural cooling, and a controlled descent whose arrival
                            // callback has not fired. Completion needs the reading at or below
                            // coolValue + 0.5.
                            if (Controller.Entity.Livedata.Temperature - coolValue <= TargetDeviation)
                            {
                                Status = AnnealingProcess.Compelete;
                            }
                        }
                        break;

                    case AnnealingProcess.Compelete:
                        // Above CriticalT (50) the controller is left holding coolValue in control
                        // mode; at or below it, the controller is only returned to measurement. If
                        // a needed call fails, the stage stays Compelete and is retried on the
                        // next pass.
                        if (coolValue > CriticalT)
                        {
                            //退火成功
                            if (Controller.Entity.SetTargetValue(coolValue))
                            {
                                if (Controller.Entity.SetControl())
                                {
                                    Status = AnnealingProcess.Ready;
                                    return;
                                }
                            }
                        }
                        else
                        {
                            if (Controller.Entity.SetMeasure())
                            {
                                Status = AnnealingProcess.Ready;
                                return;
                            }
                        }

                        break;
                }

                // Pause of up to about 500 ms between passes, taken in 100 ms steps so a cleared
                // isRunning cuts the wait short.
                int i = 5;
                while (i-- > 0 && isRunning)
                {
                    Thread.Sleep(100);
                }
            }
        }

        /// <summary>
        /// 获取倒数计时。
        /// </summary>
        /// <returns></returns>
        public TimeSpan GetCountdown()
        {
            // Before a run reaches Annealing this is the full configured time; once cooling starts
            // it is 0 until the next Start.
            return TimeSpan.FromSeconds(restSeconds);
        }

        public void Stop()
        {
            // The worker gets 200 ms to exit at its next check of isRunning and is aborted
            // otherwise, then the controller is forced back to measurement here.
            isRunning = false;
            // The current-thread check stops a Stop called from an event handler on the worker
            // thread from waiting on and aborting its own thread.
            if (runningThread != null && runningThread != Thread.CurrentThread)
            {
                if (!runningThread.Join(200))
                {
                    runningThread.Abort();
                }
                runningThread = null;
            }
            Controller.Entity.SetMeasure();
            Status = AnnealingProcess.Ready;
        }

        /// <summary>
        /// Tears down the worker the way Start does but, unlike Stop, sends nothing to the
        /// controller and leaves Status unchanged.
        /// </summary>
        public void Dispose()
        {
            if (runningThread != null)
            {
                isRunning = false;
                Thread.Sleep(200);
                runningThread.Abort();
                runningThread = null;
            }
        }
    }

    /// <summary>
    /// 当前的枚举值，用于标示设备目前所处于的阶段
    /// </summary>
    public enum AnnealingProcess
    {
        /// <summary>
        /// 准备开始阶段
        /// </summary>
        Ready,

        /// <summary>
        /// 加热阶段当目标温度达到后，会切换到升温结束阶段。
        /// </summary>
        Heating,

        /// <summary>
        /// 退火阶段，当计时结束后，会切换到自动冷却阶段
        /// </summary>
        Annealing,

        /// <summary>
        /// 设备自动冷却阶段
        /// </summary>
        Coooling,

        /// <summary>
        /// 自动冷却阶段温度达到预定值后
        /// </summary>
        Compelete
    }

    /// <summary>
    /// 当状态改变时的事件
    /// </summary>
    /// <param name="status"></param>
    public delegate void OnAnnealingProcessChanged(AnnealingProcess status);

    /// <summary>
    /// 当出现错误不能自动处理时的弹窗事件
    /// </summary>
    /// <param name="status"></param>
    /// <param name="message"></param>
    public delegate void OnAnnealingFailer(AnnealingProcess status, string message);
}
