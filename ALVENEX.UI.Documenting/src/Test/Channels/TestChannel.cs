/*
 * Two channel classes feed a test's live reading, over-range state and stability to the UI and to
 * other threads. TestChannel holds placeholder display values, synchronized event registration,
 * and a Stabled flag. Each change of Stabled signals one of two native events and raises
 * OnStableChanged. RefTestChannel binds to the shared Controller.Entity and forwards its PV and
 * over-range changes. On each running-point change it either stops the source or sends the point's
 * set value, then turns target arrival into Stabled.
 */
using System;
using ALVENEX.Documenting.Runtime;
using ALVENEX.Documenting.Tasks;
using ALVENEX.Documenting.Types;
using ALVENEX.Core.Module;
using System.Runtime.CompilerServices;
using SelreFen.Application.Core;
using SelreFen.OS;
using ALVENEX.Module.Controller;
using SelreFen.Formulae;

namespace ALVENEX.UI.Documenting.Test.Channels
{
    abstract class TestChannel : IDisposable
    {
        /// <summary>
        /// These defaults describe a channel with no source behind it: no image, undefined values,
        /// empty texts and false flags. A subclass overrides only what it can supply;
        /// RefTestChannel leaves OptionsText, IsPrimitiveValueSupplied and PrimitiveValue at these
        /// defaults.
        /// </summary>
        public virtual System.Drawing.Image Image { get { return null; } }
        public virtual TValue IndicatingValue { get { return TValue.Undefined; } }
        public virtual string OptionsText { get { return String.Empty; } }
        public virtual string PVText { get { return String.Empty; } }
        public virtual string UnitText { get { return String.Empty; } }

        public virtual bool IsOverRange { get { return false; } }
        public virtual bool IsPrimitiveValueSupplied { get { return false; } }

        public virtual TValue PrimitiveValue { get { return TValue.Undefined; } }

        bool _Stabled = false;
        public bool Stabled {
            get { return _Stabled; }
            // The body runs only when the value really changes, so setting the same value twice
            // neither signals again nor raises the event twice. True signals the stabled handle
            // and false the unstabled one; listeners are called after the signal.
            protected set {
                if (_Stabled != value)
                {
                    _Stabled = value;

                    if (_Stabled)
                    {
                        //
                        //触发继电器通迅任务线程的继电器SR触发器置位信号
                        //
                        if (_StabledChangedEventHandle != IntPtr.Zero)
                            Native.SetEvent(_StabledChangedEventHandle);
                    }
                    else
                    {
                        //
                        //触发继电器通迅任务线程的继电器SR触发器复位信号
                        //
                        if (_UnStabledChangedEventHandle != IntPtr.Zero)
                            Native.SetEvent(_UnStabledChangedEventHandle);
                    }

                    // This raises the event directly, with the same effect as
                    // TriggerStableChangedEvent.
                    if (OnStableChangedEvent != null)
                        OnStableChangedEvent(this, _Stabled);
                }
            }
        }

        /// <summary>
        /// These are zero until the constructor creates them and again after Dispose(true). The
        /// Stabled setter checks for zero before signaling.
        /// </summary>
        IntPtr _StabledChangedEventHandle = IntPtr.Zero;
        IntPtr _UnStabledChangedEventHandle = IntPtr.Zero;

        TRunningInfo _RunningInfo;
        public TRunningInfo RunningInfo
        {
            get => _RunningInfo;
            private set => _RunningInfo = value;
        }

        public TestChannel(TRunningInfo runningInfo)
        {
            RunningInfo = runningInfo;

            // Both handles are created with fixed names, so every instance asks for events under
            // the same two names.
            _StabledChangedEventHandle = Native.CreateEvent(
                IntPtr.Zero, false, false,
                "ATC_TestMethod_StabledChangedEvent");

            _UnStabledChangedEventHandle = Native.CreateEvent(
                IntPtr.Zero, false, false,
                "ATC_TestMethod_UnStabledChangedEvent");
        }

        ~TestChannel()
        {
            Dispose(false);
        }

        /// <summary>
        /// The handles are released only on the disposing path; the finalizer's call with false
        /// leaves them as they are. Zeroing each handle after closing it keeps later Stabled
        /// changes from signaling a closed handle.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_StabledChangedEventHandle != IntPtr.Zero)
                {
                    Native.CloseHandle(_StabledChangedEventHandle);
                    _StabledChangedEventHandle = IntPtr.Zero;
                }
                if (_UnStabledChangedEventHandle != IntPtr.Zero)
                {
                    Native.CloseHandle(_UnStabledChangedEventHandle);
                    _UnStabledChangedEventHandle = IntPtr.Zero;
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public delegate void OnPVTextChangeHandler(TestChannel testCh, String pvText);
        public delegate void OnPVOverRangeHandler(TestChannel testCh, bool isOverRange);
        public delegate void OnStableChangeHandler(TestChannel testCh, bool stabled);

        public delegate void OnSwitchStatusChangeHandler(TestChannel testCh, SwitchAction swAction);

        /// <summary>
        /// These are the backing delegates for the four public events; null means no subscriber.
        /// </summary>
        OnPVTextChangeHandler OnPVTextChangedEvent = null;
        OnPVOverRangeHandler OnPVOverRangedEvent = null;
        OnStableChangeHandler OnStableChangedEvent = null;

        OnSwitchStatusChangeHandler OnSwitchStatusChangedEvent = null;

        public event OnPVTextChangeHandler OnPVTextChanged
        {
            // Synchronized makes add and remove lock on this instance, so concurrent subscribers
            // cannot lose each other's handlers. The same pattern is repeated for every event
            // below.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                OnPVTextChangedEvent += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                OnPVTextChangedEvent -= value;
            }
        }

        public event OnPVOverRangeHandler OnPVOverRanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                OnPVOverRangedEvent += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                OnPVOverRangedEvent -= value;
            }
        }

        public event OnStableChangeHandler OnStableChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                OnStableChangedEvent += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                OnStableChangedEvent -= value;
            }
        }

        public event OnSwitchStatusChangeHandler OnSwitchStatusChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                OnSwitchStatusChangedEvent += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                OnSwitchStatusChangedEvent -= value;
            }
        }

        protected void TriggerPVTextChangedEvent(String pvText)
        {
            if (OnPVTextChangedEvent != null)
                OnPVTextChangedEvent(this, pvText);
        }

        protected void TriggerPVOverRangedEvent(bool isOver)
        {
            if (OnPVOverRangedEvent != null)
                OnPVOverRangedEvent(this, isOver);
        }

        protected void TriggerStableChangedEvent(bool stabled)
        {
            if (OnStableChangedEvent != null)
                OnStableChangedEvent(this, stabled);
        }

        /// <summary>
        /// The action is taken by ref, but handlers receive a copy of the value.
        /// </summary>
        protected void TriggerSwitchStatusChangedEvent(ref SwitchAction swAction)
        {
            if (OnSwitchStatusChangedEvent != null)
                OnSwitchStatusChangedEvent(this, swAction);
        }
    }

    class RefTestChannel : TestChannel
    {
        Controller _Controller = null;
        public Controller Controller { get { return _Controller; } }

        /// <summary>
        /// None of these overrides cache anything; each read goes to the controller at that moment.
        /// IndicatingValue builds a new TValue from the current PV and Decimals on every read.
        /// </summary>
        public override System.Drawing.Image Image { get { return _Controller.RefImage; } }
        public override TValue IndicatingValue { get { return new TValue(_Controller.PV, _Controller.Decimals); } }
        public override string PVText { get { return _Controller.PVText; } }
        public override string UnitText { get { return _Controller.UnitName; } }
        public override bool IsOverRange { get { return _Controller.IsPVOverRange; } }

        public RefTestChannel(TRunningInfo runningInfo)
            : base(runningInfo)
        {
            // Every RefTestChannel shares the single Controller.Entity, so events from that
            // controller reach every live instance that has subscribed.
            _Controller = Controller.Entity;
            RemoveAttachedEvents();

            _Controller.OnPVValueChanged += new OnPVValueChangedEventHandler(Channel_OnPVValueChanged);
            _Controller.OnPVValueOverranged += new OnPVValueOverrangedEventHandler(Channel_OnPVValueOverranged);
            // Over-range comes from two sources, the controller and the external reference
            // channel. The two handlers forward it depending on IsInternalReference, so only one
            // source ever reaches listeners.
            ExternalReferenceChannel.Entity.OnPVValueOverranged += new OnPVValueOverrangedEventHandler(Ext_OnPVValueOverranged);

            // These two calls push the controller's current state in at once, so listeners and
            // Stabled start out matching it. OnTargetArrivalChanged is not subscribed here; that
            // happens when the first process point runs.
            Channel_OnPVValueOverranged(_Controller, _Controller.IsPVOverRange);

            _Controller_OnTargetArrivalChanged(_Controller, _Controller.TargetArrived);

            RunningInfo.RunningPoints.OnRunningPointChanged += new RunningPointChangedHandler(RunningPoints_OnRunningPointChanged);
        }

        ~RefTestChannel()
        {
            Dispose(false);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                RemoveAttachedEvents();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Each removal builds a new delegate; C# removal matches on target and method, so these
        /// undo the subscriptions made by this instance. The RunningPoints removal sits outside the
        /// null check and runs whether or not a controller is set.
        /// </summary>
        private void RemoveAttachedEvents()
        {
            if (_Controller != null)
            {
                _Controller.OnPVValueChanged -= new OnPVValueChangedEventHandler(Channel_OnPVValueChanged);
                _Controller.OnPVValueOverranged -= new OnPVValueOverrangedEventHandler(Channel_OnPVValueOverranged);
                _Controller.OnTargetArrivalChanged -= new OnTargetArrivalChangedEventHandler(_Controller_OnTargetArrivalChanged);

                ExternalReferenceChannel.Entity.OnPVValueOverranged -= new OnPVValueOverrangedEventHandler(Ext_OnPVValueOverranged);
            }

            RunningInfo.RunningPoints.OnRunningPointChanged -= new RunningPointChangedHandler(RunningPoints_OnRunningPointChanged);
        }

        void Ext_OnPVValueOverranged(IChannel ch, bool isOverrange)
        {
            // IsInternalReference is read on each call, so switching the reference mode changes
            // which source is forwarded without resubscribing.
            if (!_Controller.IsInternalReference)
                TriggerPVOverRangedEvent(isOverrange);
        }

        /// <summary>
        /// The values the controller passes are ignored; listeners receive the controller's
        /// formatted PVText instead.
        /// </summary>
        void Channel_OnPVValueChanged(IChannel ch, params double[] value)
        {
            TriggerPVTextChangedEvent(PVText);
        }

        void Channel_OnPVValueOverranged(IChannel ch, bool isOverrange)
        {
            if (_Controller.IsInternalReference)
                TriggerPVOverRangedEvent(isOverrange);
        }

        void RunningPoints_OnRunningPointChanged(TRunningPointList sender, TRunningPoint curPoint, TRunningPoint prePoint, RunningPointChangedType changedType)
        {
            // A null current point or a ChangingCompleted notice stops the source. The else branch
            // then only handles points that are actually running.
            if (curPoint == null || changedType == RunningPointChangedType.ChangingCompleted)
            {
                //
                //运行点序列开始或已经运行完成时，停止源输出
                //
                StopSource();
            }
            else
            {
                // Auto-skipped points leave the controller and Stabled as they were.
                if (!curPoint.IsAutoSkipped)
                {
                    if (curPoint is TProcessRunningPoint)
                    {
                        float targetValue = (float)(curPoint as TProcessRunningPoint).SetValue;
                        //
                        //注册到达期望值事件
                        //
                        _Controller.OnTargetArrivalChanged -= _Controller_OnTargetArrivalChanged;
                        _Controller.OnTargetArrivalChanged += _Controller_OnTargetArrivalChanged;

                        TStandardSettings settings = RunningInfo.Task.TestInfo.StandardSettings;

                        //
                        //设置源状态
                        //
                        // The controller takes the stabilization time in whole minutes.
                        _Controller.SetTargetValue(
                            targetValue,
                            settings.ControllerSlewRateCelsius,
                            curPoint.DwellTimeSeconds, null,
                            settings.ControllerStabilityTimeSeconds / 60, settings.ControllerStabilityTolerance, settings.ControllerTargetDeviation);

                        // The log records the stability time in seconds, as stored in the
                        // settings, not the minute value sent to the controller, and it leaves out
                        // the null argument.
                        SelreFen.IO.Log.LogHelper.WriteDebug(typeof(RefTestChannel), string.Format("SetTargetValue: {0}, {1}, {2}, {3}, {4}, {5}", 
                        targetValue, settings.ControllerSlewRateCelsius,
                        curPoint.DwellTimeSeconds, 
                        settings.ControllerStabilityTimeSeconds, settings.ControllerStabilityTolerance, settings.ControllerTargetDeviation));
                    }
                    else if (curPoint is TContactRunningPoint)
                    { }
                }
            }
        }

        void _Controller_OnTargetArrivalChanged(BaseChannel ch, bool isArrival)
        {
            // Going through the Stabled setter means each arrival change also signals the matching
            // native event and raises OnStableChanged.
            Stabled = isArrival;
        }

        /// <summary>
        /// Also called from the running-point handler when the sequence begins or completes; it
        /// delegates fully to the shared controller.
        /// </summary>
        public void StopSource()
        {
            _Controller.StopSource();
        }
    }
}
