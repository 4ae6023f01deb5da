/*
 * Base class for test methods that walk through a task's running points, read the reference and
 * unit-under-test channels, and record results. Derived classes supply the reading and saving;
 * this class supplies navigation and the unattended mode. Setting IsAutoRunning starts a
 * background thread that waits on three events: stop, stability gained and stability lost. When
 * the chosen stability criterion holds, a one-shot dwell timer starts. When the timer fires, it
 * takes a reading and either advances to the next point or re-arms itself for the next reading. A
 * controller status of Unkown while auto-running suspends the run.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using SelreFen.Application.Core;
using SelreFen.Conversion;
using SelreFen.OS;
using SelreFen.IO.Log;
using SelreFen.IO.Profile;
using ALVENEX.Core;
using ALVENEX.Core.Module;
using ALVENEX.Module.Controller;
using ALVENEX.Module.Electric;
using ALVENEX.Documenting.Types;
using ALVENEX.Documenting.Errors;
using ALVENEX.Documenting.Tools;
using ALVENEX.Documenting.Runtime;
using ALVENEX.Documenting.Results;
using ALVENEX.UI.Components;
using ALVENEX.UI.Documenting.Test.Channels;
using ALVENEX.Documenting.Serialization.DIResults;
using ALVENEX.Documenting;
using ProtoBuf;

namespace ALVENEX.UI.Documenting.Test.Methods
{
    /// <summary>
    /// Owns the reference and UUT channels passed to it and disposes them in Dispose(true). The
    /// finalizer path releases nothing.
    /// </summary>
    internal abstract class TestMethod : IDisposable
    {
        /// <summary>
        /// Static and writable, built once from the profiles folder. RecordResultCache writes its
        /// numbered Result files here.
        /// </summary>
        public static string ResultCachePath = string.Format("{0}\\task\\Cache", FilePath.Profiles);

        public delegate void RTDDialValueChangedHandler(TValue[] value);

        public event RTDDialValueChangedHandler OnDialValueChanged;

        /// <summary>
        /// Named event, so other code can signal stability changes by name rather than through this
        /// instance. Its handle is created when auto-running starts and closed by the daemon thread
        /// when it exits.
        /// </summary>
        public const string StabledChangedEventName = "ATC_TestMethod_StabledChangedEvent";
        private IntPtr _StabledChangedEventHandle = IntPtr.Zero;
        public const string UnStabledChangedEventName = "ATC_TestMethod_UnStabledChangedEvent";
        private IntPtr _UnStabledChangedEventHandle = IntPtr.Zero;
        private Thread _AutoRunningThread = null;
        private IntPtr _AutoRunningStopEventHandle = IntPtr.Zero;

        /// <summary>
        /// Does nothing when the daemon is not running, because the handle is then zero.
        /// </summary>
        protected void SetStabledChangedEvent()
        {
            if (_StabledChangedEventHandle != IntPtr.Zero)
                Native.SetEvent(_StabledChangedEventHandle);
        }

        /// <summary>
        /// The dwell-timer callback treats true as "this point is finished, move on" and false as
        /// "take another reading later". MoveToNextTestPoint and SkipTestPoint pass true to record
        /// a point as skipped.
        /// </summary>
        protected abstract bool ReadingCurrentTestPoint(bool isSkipped);

        public abstract void SaveTaskResults(params bool[] isResultsPassed);

        /// <summary>
        /// One-shot timer shared by the daemon thread, the timer callback and
        /// StopAutoRunningDaemon. Only the disposal in StopAutoRunningDaemon and the re-arm in the
        /// callback take the lock.
        /// </summary>
        private Timer setpointDwellTimer = null;
        private readonly object setpointDwellTimerLock = new object();

        protected virtual bool IsAutomaticRecordingEnabled
        {
            get
            {
                // For example, CalAndUUT needs the reference and every UUT channel stable. Any
                // criterion other than UUTOnly and CalAndUUT, including unknown values, falls back
                // to the reference alone.
                switch (RunningInfo.StabilityCriteria)
                {
                    case StabilityCriteria.UUTOnly: return UUTStabled;
                    case StabilityCriteria.CalAndUUT: return RefStabled && UUTStabled;
                    case StabilityCriteria.CalibratorOnly:
                    default: return RefStabled;
                }
            }
        }

        private bool UUTStabled
        {
            get
            {
                // With no UUT channels this returns false, so the UUTOnly and CalAndUUT criteria
                // never allow automatic recording.
                if (UUTChannels != null && UUTChannels.Length > 0)
                {
                    foreach (TestChannel channel in UUTChannels)
                    {
                        if (!channel.Stabled)
                            return false;
                    }
                    return true;
                }
                else
                    return false;
            }
        }

        private bool RefStabled
        {
            get { return RefChannel.Stabled; }
        }

        private void StartAutoRunningDaemon()
        {
            // Win32-style CreateEvent arguments: the second argument false gives auto-reset
            // events. Only the stabled event starts signalled, so the daemon checks stability once
            // as soon as it starts waiting.
            _AutoRunningStopEventHandle = Native.CreateEvent(IntPtr.Zero, false, false, null);
            _StabledChangedEventHandle = Native.CreateEvent(IntPtr.Zero, false, true, StabledChangedEventName);
            _UnStabledChangedEventHandle = Native.CreateEvent(IntPtr.Zero, false, false, UnStabledChangedEventName);
            _AutoRunningThread = new Thread(AutoRunningDaemon);
            _AutoRunningThread.IsBackground = true;
            _AutoRunningThread.Start();
            if (RefChannel != null && RefChannel.Controller != null)
            {
                // Removing the handler before adding it keeps a single subscription if the daemon
                // is started more than once.
                RefChannel.Controller.OnControllingStatusChanged -= Controller_OnControllingStatusChanged;
                RefChannel.Controller.OnControllingStatusChanged += Controller_OnControllingStatusChanged;
            }
        }

        private void Controller_OnControllingStatusChanged(Controller sender, ControlStatus status)
        {
            // Only a controller status of Unkown during an auto-run with a current point reacts.
            // The run is marked Suspended and the current point is stopped.
            if (IsAutoRunning && (status == ControlStatus.Unkown) && (RunningInfo.RunningPoints != null) && (RunningInfo.RunningPoints.Current != null))
            {
                RunningInfo.State = TRunningState.Suspended;
                StopCurrentTestPoint();
            }
        }

        private void AutoRunningDaemon()
        {
            IntPtr[] pollingEventsHanle = { _AutoRunningStopEventHandle, _StabledChangedEventHandle, _UnStabledChangedEventHandle };
            while (true)
            {
                // The wait has an infinite timeout. The result is the array index of the signalled
                // event: 0 means stop, 1 means stability gained, 2 means stability lost.
                uint wait = Native.WaitForMultipleObjects(pollingEventsHanle.Length, pollingEventsHanle, false, 0xFFFFFFFF);
                if (wait == 0)
                {
                    break;
                }
                else if (wait == 1)
                {
                    // Only process points start a dwell timer. For any other kind of point a
                    // stability signal is ignored here.
                    if (IsAutomaticRecordingEnabled)
                    {
                        if (RunningInfo.RunningPoints.Current is TProcessRunningPoint)
                            StartSetpointDwellTimer(RunningInfo.RunningPoints.Current.DwellTimeSeconds);
                    }
                }
                else if (wait == 2)
                {
                    StopSetpointDwellTimer();
                }
            }
            // The daemon closes its own handles after leaving the loop. CompareExchange zeroes a
            // field only if it still holds this thread's handle, so a handle stored by a later
            // start is left alone.
            if (pollingEventsHanle[0] != IntPtr.Zero)
            {
                Interlocked.CompareExchange(ref _AutoRunningStopEventHandle, IntPtr.Zero, pollingEventsHanle[0]);
                Native.CloseHandle(pollingEventsHanle[0]);
            }
            if (pollingEventsHanle[1] != IntPtr.Zero)
            {
                Interlocked.CompareExchange(ref _StabledChangedEventHandle, IntPtr.Zero, pollingEventsHanle[1]);
                Native.CloseHandle(pollingEventsHanle[1]);
            }
            if (pollingEventsHanle[2] != IntPtr.Zero)
            {
                Interlocked.CompareExchange(ref _UnStabledChangedEventHandle, IntPtr.Zero, pollingEventsHanle[2]);
                Native.CloseHandle(pollingEventsHanle[2]);
            }
        }

        private void StopAutoRunningDaemon()
        {
            // Signalling the stop event ends the daemon loop, and that thread then closes the
            // handles. The thread reference is dropped without waiting for it.
            if (_AutoRunningStopEventHandle != IntPtr.Zero)
                Native.SetEvent(_AutoRunningStopEventHandle);
            // Disarms the timer first, then disposes it under the lock. Because it is then null,
            // the callback's re-arm check does not bring it back.
            StopSetpointDwellTimer();
            lock (setpointDwellTimerLock)
            {
                if (setpointDwellTimer != null)
                {
                    setpointDwellTimer.Dispose();
                    setpointDwellTimer = null;
                }
            }
            if (_AutoRunningThread != null)
                _AutoRunningThread = null;
            if (RefChannel != null && RefChannel.Controller != null)
                RefChannel.Controller.OnControllingStatusChanged -= Controller_OnControllingStatusChanged;
        }

        protected void StartSetpointDwellTimer(int delaySeconds)
        {
            // -1 means wait forever, so the timer never fires. 0 becomes 300 ms, and any other
            // value is seconds converted to milliseconds, so 5 becomes 5000 ms. The period of -1
            // makes each arming fire only once.
            int delayTime = delaySeconds == -1 ? -1 : (delaySeconds == 0 ? 300 : delaySeconds * 1000);
            if (setpointDwellTimer == null)
                setpointDwellTimer = new Timer(setpointDelayArrivedTimerCallback, null, delayTime, -1);
            else
                setpointDwellTimer.Change(delayTime, -1);
        }

        protected void StopSetpointDwellTimer()
        {
            // Change(-1, -1) disarms the timer without disposing it, so a later
            // StartSetpointDwellTimer can reuse it.
            if (setpointDwellTimer != null)
                setpointDwellTimer.Change(-1, -1);
        }

        private void setpointDelayArrivedTimerCallback(object state)
        {
            try
            {
                // The numeric entry box is hidden on the form's UI thread before reading. A
                // failure there is logged and does not stop the reading.
                UIHelper.UIThread(this.TestForm, () =>
                {
                    ModelessNumericBox.HideBox();
                });
            }
            catch (Exception exp)
            {
                LogHelper.WriteDebug(typeof(TestMethod), string.Format("AutoRunning ModelessNumericBox: Exception-> {0}, {1}", exp.Message, exp.StackTrace));
            }
            try
            {
                // A complete point moves to the next one, but the timer is not re-armed here. The
                // next dwell waits for another stability signal.
                if (ReadingCurrentTestPoint())
                {
                    MoveToNextTestPoint();
                    TRunningPoint nextRunningPoint = RunningInfo.RunningPoints.Current;
                    LogHelper.WriteDebug(typeof(TestMethod), string.Format("AutoRunning: MoveNextPoint ok -> {0}", nextRunningPoint != null ? nextRunningPoint.SetValue.ToString() : "null"));
                }
                else
                {
                    TProcessRunningPoint processRunningPoint = RunningInfo.RunningPoints.Current as TProcessRunningPoint;
                    // When the current point is not a process point the interval is -1, and the
                    // re-armed timer never fires.
                    int readingIntervalSeconds = processRunningPoint != null ? processRunningPoint.ReadingIntervalSeconds : -1;
                    lock (setpointDwellTimerLock)
                    {
                        // The timer is re-armed only while it still exists, so a dwell that ends
                        // after StopAutoRunningDaemon disposed it does not recreate it.
                        if (setpointDwellTimer != null)
                            StartSetpointDwellTimer(readingIntervalSeconds);
                    }
                    LogHelper.WriteDebug(typeof(TestMethod), string.Format("AutoRunning: NextReading -> {0}, {1}, {2}",
                        processRunningPoint != null ? processRunningPoint.SetValue : (TValue)"null",
                        processRunningPoint != null ? processRunningPoint.ReadingIndex : -1,
                        readingIntervalSeconds));
                }
            }
            catch (Exception exp)
            {
                LogHelper.WriteDebug(typeof(TestMethod), string.Format("AutoRunning: Exception-> {0}, {1}", exp.Message, exp.StackTrace));
            }
        }

        private TValue[] _dialValue = new TValue[] { TValue.Undefined };
        /// <summary>
        /// The check compares array references, so assigning a new array with the same contents
        /// still raises OnDialValueChanged.
        /// </summary>
        public TValue[] dialValue
        {
            get { return _dialValue; }
            set
            {
                if (_dialValue != value)
                {
                    _dialValue = value;
                    if (OnDialValueChanged != null)
                    {
                        OnDialValueChanged(value);
                    }
                }
            }
        }

        public ProcessRunningPointRecordedHandler OnProcessRunningPointRecorded = null;
        public ContactRunningPointRecordedHandler OnContactRunningPointRecorded = null;


        /// <summary>
        /// Only stores its arguments. The daemon is not started until IsAutoRunning is set to true.
        /// </summary>
        public TestMethod(TestForm testForm, TRunningInfo runningInfo, RefTestChannel refChannel, TestChannel[] uutChannels)
        {
            TestForm = testForm;
            RunningInfo = runningInfo;
            RefChannel = refChannel;
            UUTChannels = uutChannels;
        }

        private bool _IsAutoRunning = false;
        /// <summary>
        /// Starts or stops the daemon only when the value actually changes, so setting true twice
        /// starts a single daemon.
        /// </summary>
        public bool IsAutoRunning
        {
            get => _IsAutoRunning;
            set
            {
                if (_IsAutoRunning != value)
                {
                    _IsAutoRunning = value;
                    if (_IsAutoRunning)
                    {
                        StartAutoRunningDaemon();
                    }
                    else
                    {
                        StopAutoRunningDaemon();
                    }
                }
            }
        }

        internal RefTestChannel RefChannel { get; private set; }

        protected TestChannel[] UUTChannels { get; private set; }

        protected TRunningInfo RunningInfo { get; private set; }

        protected TestForm TestForm { get; private set; }

        ~TestMethod()
        {
            Dispose(false);
        }

        /// <summary>
        /// The finally block stops the daemon even if disposing a channel throws. RefChannel is
        /// already null by then, so its handler is not removed a second time.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    if (RefChannel != null)
                    {
                        if (RefChannel.Controller != null)
                            RefChannel.Controller.OnControllingStatusChanged -= Controller_OnControllingStatusChanged;
                        RefChannel.Dispose();
                        RefChannel = null;
                    }
                    if (UUTChannels != null)
                    {
                        foreach (TestChannel channel in UUTChannels)
                        {
                            if (channel != null)
                                channel.Dispose();
                        }
                        Array.Clear(UUTChannels, 0, UUTChannels.Length);
                        UUTChannels = null;
                    }
                }
                finally
                {
                    StopAutoRunningDaemon();
                }

            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Auto-skipped points are recorded as skipped while passing over them. Running off the end
        /// sets Finished and returns false.
        /// </summary>
        public virtual bool MoveToNextTestPoint()
        {
            // Each auto-skipped point is read with isSkipped true while passing over it. The loop
            // stops at the first point that is not auto-skipped.
            while (RunningInfo.RunningPoints.MoveNext())
            {
                TRunningPoint runningPoint = RunningInfo.RunningPoints.Current;
                if (runningPoint.IsAutoSkipped)
                {
                    ReadingCurrentTestPoint(true);
                }
                else
                    return true;
            }
            RunningInfo.State = TRunningState.Finished;
            return false;
        }

        public virtual bool MoveToPreviousTestPoint()
        {
            // The point the run starts from is reset, along with every point passed going
            // backwards. Auto-skipped points are passed over until a normal point is reached. If
            // there is no earlier point, or only auto-skipped ones, the method returns false.
            if (RunningInfo.RunningPoints.IsPreviousHadTestPoint())
            {
                TRunningPoint prevRunningPoint = RunningInfo.RunningPoints.Current; ;
                while (RunningInfo.RunningPoints.MovePrevious())
                {
                    TRunningPoint runningPoint = RunningInfo.RunningPoints.Current;
                    runningPoint.Reset();
                    if (prevRunningPoint != null)
                        prevRunningPoint.Reset();
                    if (runningPoint.IsAutoSkipped)
                    {
                        //nothing
                    }
                    else
                        return true;
                }
            }
            return false;
        }

        public virtual bool SkipTestPoint()
        {
            // The current point is recorded as skipped before advancing. The return value is false
            // when no points remain, and the run is then Finished.
            ReadingCurrentTestPoint(true);
            return MoveToNextTestPoint();
        }

        public virtual bool SetReadingIndexAdd()
        {
            return false;
        }

        public virtual bool RestartCurrentTestPoint()
        {
            RunningInfo.RunningPoints.RestartCurrent();
            if (IsAutoRunning)
            {
                // Signalling the stabled event makes the daemon check stability again, so an
                // auto-run can start the dwell timer for the restarted point.
                SetStabledChangedEvent();
            }
            return true;
        }

        public virtual bool StopCurrentTestPoint()
        {
            RunningInfo.RunningPoints.StopCurrent();
            return true;
        }

        public virtual bool ReadingCurrentTestPoint()
        {
            return ReadingCurrentTestPoint(false);
        }

        public virtual bool ReadingCurrentTestDialValue(bool isSkipped)
        {
            return false;
        }

        protected List<TRunningProcessResultPoint> RecordPoint(TProcessRunningPoint runningPoint, TRunningProcessResultPointList runningResultPointList, TErrorInfo errorInfo, TValue input, params TValue[] outputs)
        {
            // The list for the point's repeat index is returned in every case. If outputs is null
            // it is returned without recording anything.
            List<TRunningProcessResultPoint> resultPointList = runningResultPointList[runningPoint.RepeatIndex];
            if (outputs == null)
                return resultPointList;
            // An existing result for this point gets the new reading stored at the point's reading
            // index, and its error is recalculated from the accumulated input and output values.
            // Otherwise a new result is created and stored through the list indexer keyed by the
            // running point.
            int index = TRunningProcessResultPointList.Find(resultPointList, runningPoint);
            if (index != -1)
            {
                TRunningProcessResultPoint resultPoint = resultPointList[index];
                TProcessResultPoint processResultPoint = resultPoint.ProcessResultPoint;
                processResultPoint.RecordProcessValuesForMultiReadings(runningPoint.ReadingIndex, input, outputs);
                resultPoint.ErrorResult = errorInfo.CalculateError(runningPoint.SetValue, processResultPoint.InputValue, processResultPoint.OutputValue);
            }
            else
            {
                TRunningProcessResultPoint resultPoint = new TRunningProcessResultPoint(
                    runningPoint, errorInfo, input, outputs);
                runningResultPointList[runningPoint] = resultPoint;
            }
            return resultPointList;
        }

        public virtual void RestartTest()
        {
            RunningInfo.RunningPoints.Reset();
        }

        protected TValue[] GetOutputs(TestChannel uutChannel)
        {
            TValue[] outputs = null;

            // Output layout: a UUT channel without primitive values gives [indicating]. A
            // primitive-capable channel gives [indicating, primitive], plus a cold-junction value
            // when it is a TC channel. A null channel gives [Undefined].
            if (uutChannel != null)
            {
                if (uutChannel.IsPrimitiveValueSupplied)
                {
                    ElectricalChannel primaryChannel = (uutChannel as ElectricTestChannel).Channel;
                    if (primaryChannel is TCChannel)
                    {
                        // The cold-junction value takes its decimal places from the CJCA or CJCB
                        // entity, depending on which channel group the TC channel belongs to.
                        TValue cjcOutput = new TValue((primaryChannel as TCChannel).CJCValue, primaryChannel.IsInCHAGroup ? Electricity.Entity.CJCA.Decimals : Electricity.Entity.CJCB.Decimals);
                        outputs = new[] { uutChannel.IndicatingValue, uutChannel.PrimitiveValue, cjcOutput };
                    }
                    else
                    {
                        outputs = new[] { uutChannel.IndicatingValue, uutChannel.PrimitiveValue };
                    }
                }
                else
                {
                    outputs = new[] { uutChannel.IndicatingValue };
                }
            }
            else
            {
                outputs = new[] { TValue.Undefined };
            }

            return outputs;
        }


        /// <summary>
        /// Writes one file per instrument, numbered from 1 (Result1.task, Result2.task, …). Each
        /// call appends another serialized result, length-prefixed so each reads back on its own.
        /// Nothing is written for an instrument when there are no process or contact results.
        /// Failures are only logged.
        /// </summary>
        public void RecordResultCache()
        {
            try
            {
                if (!Directory.Exists(ResultCachePath))
                    Directory.CreateDirectory(ResultCachePath);
                // The file number is the instrument index plus one: instrument 0 goes to
                // Result1.task.
                for (int index = 0; index < RunningInfo.Task.Instruments.Count; index++)
                {
                    string fileName = string.Format("{0}\\Result{1}.task", ResultCachePath, index + 1);
                    if (!File.Exists(fileName))
                    {
                        using (File.Create(fileName)) { }
                    }
                    using (FileStream fs = new FileStream(fileName, FileMode.Append))
                    {
                        // Standards come from the controller entity, not from this method's
                        // channels. Process results are converted per instrument.
                        List<TStandard> deviceStandrads = TaskHelper.GetTaskStandardInfo(new ALVENEX.Core.Module.BaseChannel[] { ALVENEX.Module.Controller.Controller.Entity });
                        List<TProcessResultPointList> results = RunningInfo.ConvertToProcessResultPointLists(index);
                        // Contact results are not converted per instrument, so each instrument's
                        // record carries the same contact results.
                        List<TContactResultPointList> contactResults = RunningInfo.ConvertToContactResultPointLists();
                        if (results.Count > 0 || contactResults.Count > 0)
                        {
                            TResultData rawData = new TResultData(results, contactResults);
                            // The record is typed as a test result, not yet passed, stamped with
                            // the current time and an empty Guid.
                            TResult result = new TResult(TResultType.test, false, "", (DateTimeEx)DateTime.Now, Guid.Empty, rawData, RunningInfo.Task, RunningInfo.Task.Instruments[index], deviceStandrads);
                            using (MemoryStream memStream = new MemoryStream())
                            {
                                // Base128 length prefix with field number 1. Because each record
                                // is appended this way, a reader can read the records back one at
                                // a time.
                                Serializer.SerializeWithLengthPrefix<DIResult>(memStream, result, PrefixStyle.Base128, 1);
                                byte[] packedData = memStream.ToArray();
                                fs.Write(packedData, 0, packedData.Length);
                            }
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                LogHelper.WriteDebug(typeof(TestMethod), "RecordResultCache:" + exp.Message);
            }
        }

        protected void TriggerProcessRunningPointRecordedEvent(
            TProcessRunningPoint processRunningPoint, List<TRunningProcessResultPoint> firstResultList, List<TRunningProcessResultPoint> secondResultList)
        {
            // The process handler receives this method, the point and two result lists. Nothing
            // happens if no handler is set.
            if (OnProcessRunningPointRecorded != null)
                OnProcessRunningPointRecorded(this, processRunningPoint, firstResultList, secondResultList);
        }

        protected void TriggerContactRunningPointRecordedEvent(
           TContactRunningPoint contactRunningPoint, List<TRunningContactResultPoint> resultList)
        {
            // Raised like the process handler, with a single result list for a contact point.
            // Nothing happens if no handler is set.
            if (OnContactRunningPointRecorded != null)
                OnContactRunningPointRecorded(this, contactRunningPoint, resultList);
        }
    }
}
