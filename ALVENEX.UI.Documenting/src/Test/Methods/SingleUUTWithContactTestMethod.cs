/*
 * Extends the single-UUT test method with contact (switch) test points. When navigation lands on a
 * contact point, the reference controller is first driven to the point's start value. It is then
 * ramped at the point's slew rate to the end value while the switch channel's status-change
 * handler is attached. A switch action records a result in the run's contact result list; that
 * action, or reaching the end value, detaches the handler and advances to the next point on the UI
 * thread. Consecutive points that IsTheSameContactPoint pairs are handled together when moving
 * back or skipping, and a direction reversal between them can skip the start-value approach.
 * Non-contact points use the base behaviour.
 */
using System;

using SelreFen.Application.Core;
using SelreFen.IO.Log;
using ALVENEX.Module.Electric;
using ALVENEX.UI.Documenting.Test.Channels;
using ALVENEX.Documenting.Errors;
using ALVENEX.Core.Module;

namespace ALVENEX.UI.Documenting.Test.Methods
{
    /// <summary>
    /// 带有接点测试的单台UUT的测验方法
    /// </summary>
    class SingleUUTWithContactTestMethod : SingleUUTTestMethod
    {
        /// <summary>
        /// 判断接点测试时的参考源的稳定性上限
        /// </summary>
        private const double CONTACTTEST_STABILITY = 0.5;

        /// <summary>
        /// 判断接点测试时的参考源的稳定性的偏移量上限
        /// </summary>
        private const double CONTACTTEST_TARGETDEVIATION = 0.5;

        /// <summary>
        /// 是否为接点测试
        /// </summary>
        public bool IsContactTesting { get;  private set; }

        /// <summary>
        /// 初始化一个单台UUT的测验方法
        /// </summary>
        /// <param name="testForm">相应的测试窗体</param>
        /// <param name="runningInfo">测试运行信息</param>
        /// <param name="refChannel">参考通道</param>
        /// <param name="uutChannel">DMM通道</param>
        public SingleUUTWithContactTestMethod(TestForm testForm, ALVENEX.Documenting.Runtime.TRunningInfo runningInfo,
                                                RefTestChannel refChannel , TestChannel uutChannel)
            :base(testForm, runningInfo, refChannel, uutChannel)
        {
        }

        #region 重载上一点、下一点等功能函数

        /// <summary>
        /// 转入到下一个测试点
        /// </summary>
        /// <returns>如果当前不自动测试延迟，并判稳已经通过时，立即截取数据</returns>
        public override bool MoveToNextTestPoint()
        {
            // The base class moves first; a contact test is started only if that move succeeded
            // and the new current point is a contact point.
            bool rt = base.MoveToNextTestPoint();
            ALVENEX.Documenting.Runtime.TRunningPoint newRunningPoint = RunningInfo.RunningPoints.Current;
            if (rt &&
                    newRunningPoint is ALVENEX.Documenting.Runtime.TContactRunningPoint)
            {
                ALVENEX.Documenting.Runtime.TContactRunningPoint contactRunningPoint = newRunningPoint as ALVENEX.Documenting.Runtime.TContactRunningPoint;
                StartContactPointTest(contactRunningPoint);
            }
            return rt;
        }
        /// <summary>
        /// 转入到前一个测试点
        /// </summary>
        /// <returns>如果当前不自动测试延迟，并判稳已经通过时，立即截取数据</returns>
        public override bool MoveToPreviousTestPoint()
        {
            bool rt = base.MoveToPreviousTestPoint();
            ALVENEX.Documenting.Runtime.TRunningPoint newRunningPoint = RunningInfo.RunningPoints.Current;
            if (rt &&
                    newRunningPoint is ALVENEX.Documenting.Runtime.TContactRunningPoint)
            {
                ALVENEX.Documenting.Runtime.TContactRunningPoint contactRunningPoint = newRunningPoint as ALVENEX.Documenting.Runtime.TContactRunningPoint;
                // If the point before the new one pairs with it, one more step back is made and
                // the test starts from that earlier point; the second move's result is not
                // checked, and rt reflects only the first move.
                ALVENEX.Documenting.Runtime.TRunningPoint runningPreviousPoint = RunningInfo.RunningPoints.ThePrevious;
                if (runningPreviousPoint != null &&
                     runningPreviousPoint is ALVENEX.Documenting.Runtime.TContactRunningPoint)
                {
                    ALVENEX.Documenting.Runtime.TContactRunningPoint contactPreviousRunningPoint = runningPreviousPoint as ALVENEX.Documenting.Runtime.TContactRunningPoint;
                    //如果前两点相同，则需要多回退一次
                    if (ALVENEX.Documenting.Runtime.TContactRunningPoint.IsTheSameContactPoint(contactRunningPoint, contactPreviousRunningPoint))
                    {
                        contactRunningPoint = contactPreviousRunningPoint;
                        base.MoveToPreviousTestPoint();
                    }
                }
                StartContactPointTest(contactRunningPoint);
            }
            return rt;
        }

        /// <summary>
        /// 略过当前测试点,如果系统处于暂停、停止或者其他非运行态时，发生异常
        /// </summary>
        /// <returns>略过数据点成功与否</returns>
        public override bool SkipTestPoint()
        {
            ALVENEX.Documenting.Runtime.TRunningPoint newRunningPoint = RunningInfo.RunningPoints.Current;
            if (newRunningPoint is ALVENEX.Documenting.Runtime.TContactRunningPoint)
            {
                ALVENEX.Documenting.Runtime.TContactRunningPoint contactRunningPoint=newRunningPoint as ALVENEX.Documenting.Runtime.TContactRunningPoint;
                // This goes through this class's own MoveToNextTestPoint, which already starts the
                // next point's contact test; if that point pairs with the skipped one, a second
                // move advances past it as well.
                bool rt = MoveToNextTestPoint();
                //如果前两点相同，则需要再前进一次
                newRunningPoint = RunningInfo.RunningPoints.Current;
                if (rt && newRunningPoint is ALVENEX.Documenting.Runtime.TContactRunningPoint)
                {
                    ALVENEX.Documenting.Runtime.TContactRunningPoint newContractRunningPoint = newRunningPoint as ALVENEX.Documenting.Runtime.TContactRunningPoint;
                    if (ALVENEX.Documenting.Runtime.TContactRunningPoint.IsTheSameContactPoint(newContractRunningPoint, contactRunningPoint))
                        rt = MoveToNextTestPoint();
                }
                return rt;
            }
            else
                return base.SkipTestPoint();
        }

        #region 保持当前数据不变的操作

        /// <summary>
        /// 恢复当前数据点,如果系统处于暂停、停止或者其他非运行态时，发生异常
        /// </summary>
        /// <returns>恢复数据点成功与否，在开始停止操作之前，以及非运行态时返回false</returns>
        public override bool RestartCurrentTestPoint()
        {
            ALVENEX.Documenting.Runtime.TRunningPoint newRunningPoint = RunningInfo.RunningPoints.Current;
            // A contact point is restarted by running its full contact sequence again rather than
            // the base restart.
            if (newRunningPoint is ALVENEX.Documenting.Runtime.TContactRunningPoint)
                return StartContactPointTest(newRunningPoint as ALVENEX.Documenting.Runtime.TContactRunningPoint);
            else
                return base.RestartCurrentTestPoint();
        }
        /// <summary>
        /// 接点测试记录
        /// </summary>
        /// <param name="contactRunningPoint"></param>
        /// <param name="swStatus">接点测试数据</param>
        /// <param name="actionValue"></param>
        public void RecordSwitchTestPoint(ALVENEX.Documenting.Runtime.TContactRunningPoint contactRunningPoint, ALVENEX.Core.Module.SwitchStatus swStatus, TValue actionValue)
        {
            // The result list is selected by ProcessIndex; a null point or an index past the array
            // end gives null, and then no result is stored, though the cache is still updated.
            ALVENEX.Documenting.Runtime.TRunningContactResultPointList contactRunningResultPointList = (contactRunningPoint != null && contactRunningPoint.ProcessIndex < RunningInfo.ContactRunningResultPointListArray.Length) ?
                                                RunningInfo.ContactRunningResultPointListArray[contactRunningPoint.ProcessIndex] :
                                                null;
            if (contactRunningPoint != null && contactRunningPoint.RecordAble && contactRunningResultPointList != null)
            {
                ALVENEX.Documenting.Runtime.TRunningContactResultPoint runningResultPoint = new ALVENEX.Documenting.Runtime.TRunningContactResultPoint(contactRunningPoint, swStatus, actionValue, contactRunningPoint.ErrorInfo);
                // The result is stored under the point's repeat index and the switch status that
                // occurred.
                contactRunningResultPointList[contactRunningPoint.RepeatIndex, swStatus] = runningResultPoint;
            }
            //开启了缓存功能，记录数据到缓存
            RecordResultCache();
        }
        #endregion
        #endregion

        #region 接点数据处理的函数和事件处理函数
        /// <summary>
        /// 开始一个接点测试点
        /// </summary>
        /// <param name="contactRunningPoint"></param>
        /// <returns></returns>
        public bool StartContactPointTest(ALVENEX.Documenting.Runtime.TContactRunningPoint contactRunningPoint)
        {
            // The contact handler is detached first, so it is not attached while the controller
            // approaches the start value; it is reattached only at a reversal or once the start
            // value is reached.
            SwitchChannel swChannel = contactRunningPoint.SWChannel as SwitchChannel;
            //先清除当前错误响应事件
            if (swChannel != null)
            {
                //如果是有数字量的采集通道
                swChannel.OnSwitchStatusChanged -= new OnSwitchStatusChangedEventHandler(swChannel_OnSwitchStatusChangedForContact);
            }
            ALVENEX.Documenting.Runtime.TRunningPoint runningPreviousPoint = RunningInfo.RunningPoints.ThePrevious;
            ALVENEX.Documenting.Runtime.TContactRunningPoint contactPreviousRunningPoint = (runningPreviousPoint != null) ?
                                    (runningPreviousPoint as ALVENEX.Documenting.Runtime.TContactRunningPoint) : null;
            if (contactRunningPoint != null)
            {
                double targetValue = contactRunningPoint.StartValue;
                if (ALVENEX.Documenting.Runtime.TContactRunningPoint.IsTheSameContactPoint(contactRunningPoint, contactPreviousRunningPoint))
                {
                    //如果是正向与逆向之间的转折
                    if ((contactPreviousRunningPoint.ProcessDirection == ALVENEX.Documenting.Types.ProcessDirection.DOWN &&
                        contactRunningPoint.ProcessDirection == ALVENEX.Documenting.Types.ProcessDirection.UP)
                        ||
                        (contactPreviousRunningPoint.ProcessDirection == ALVENEX.Documenting.Types.ProcessDirection.UP &&
                        contactRunningPoint.ProcessDirection == ALVENEX.Documenting.Types.ProcessDirection.DOWN)
                        )
                    {
                        // At a reversal between paired points, the handler is attached immediately
                        // so switch actions during the approach are also caught.
                        if (swChannel != null)
                        {
                            swChannel.OnSwitchStatusChanged -= new OnSwitchStatusChangedEventHandler(swChannel_OnSwitchStatusChangedForContact);
                            swChannel.OnSwitchStatusChanged += new OnSwitchStatusChangedEventHandler(swChannel_OnSwitchStatusChangedForContact);
                        }
                        //转折处，需要特殊判稳处理
                        if (contactRunningPoint.ProcessDirection == ALVENEX.Documenting.Types.ProcessDirection.UP && (double)(double)RefChannel.IndicatingValue < (contactRunningPoint.EndValue + CONTACTTEST_STABILITY + CONTACTTEST_TARGETDEVIATION))
                            targetValue = contactRunningPoint.EndValue + 1.5;
                        else if (contactRunningPoint.ProcessDirection == ALVENEX.Documenting.Types.ProcessDirection.DOWN && (double)RefChannel.IndicatingValue < (contactRunningPoint.EndValue - (CONTACTTEST_STABILITY + CONTACTTEST_TARGETDEVIATION)))
                            targetValue = contactRunningPoint.EndValue - 1.5;
                        else//当前值已经处于此测试点的起始位置
                        {
                            // The margin is 0.5 + 0.5 = 1.0. An UP point ending at 100 lands here
                            // at a reading of 101.2, but at 100.8 it first retargets to 101.5. A
                            // DOWN point ending at 50 lands here at 49.5, but at 48.8 it retargets
                            // to 48.5. Landing here starts the ramp to EndValue from the present
                            // reading.
                            OnContactTestStartPointArrivedTick((double)RefChannel.IndicatingValue, 0);
                            LogHelper.WriteDebug(typeof(SingleUUTWithContactTestMethod), "StartContactPointTest to OnContactTestStartPointArrivedTick");
                            // Returns true without asking the controller for a start-value
                            // approach.
                            return true;
                        }
                    }
                }
                LogHelper.WriteDebug(typeof(SingleUUTWithContactTestMethod), String.Format("ContactPointTest, To StartValue: {0}", targetValue));
                // The approach uses the controller's maximum control rate without limits; arrival,
                // judged with the 0.5 stability and deviation bounds, calls
                // OnContactTestStartPointArrivedTick, and the controller call's result is
                // returned.
                return RefChannel.Controller.SetTargetValueWithoutLimit(targetValue, (double)RefChannel.Controller.CtrlFeature.MaxControlRate, 0,
                            this.OnContactTestStartPointArrivedTick, 2, CONTACTTEST_STABILITY, CONTACTTEST_TARGETDEVIATION);
            }
            return false;
        }
        private void OnContactTestStartPointArrivedTick(double targetValue, int delaySec)
        {
            // Callbacks re-read the current point rather than keeping the one that started the
            // approach, so any navigation in between redirects the ramp to whichever point is now
            // current.
            ALVENEX.Documenting.Runtime.TContactRunningPoint contactRunningPoint = (RunningInfo.RunningPoints.Current as ALVENEX.Documenting.Runtime.TContactRunningPoint);
            if (contactRunningPoint != null)
            {
                SwitchChannel swChannel = contactRunningPoint.SWChannel as SwitchChannel;
                if (swChannel != null)
                {
                    // Removing and then adding leaves exactly one subscription, even if a reversal
                    // already attached the handler.
                    swChannel.OnSwitchStatusChanged -= new OnSwitchStatusChangedEventHandler(swChannel_OnSwitchStatusChangedForContact);
                    swChannel.OnSwitchStatusChanged += new OnSwitchStatusChangedEventHandler(swChannel_OnSwitchStatusChangedForContact);
                }
                LogHelper.WriteDebug(typeof(SingleUUTWithContactTestMethod), String.Format("ContactPointTest, To EndValue: {0}", contactRunningPoint.EndValue));
                // Ramps at the point's slew rate toward EndValue; arrival calls
                // OnContactTestEndPointArrivedTick, which advances the sequence.
                RefChannel.Controller.SetTargetValueWithoutLimit(contactRunningPoint.EndValue, contactRunningPoint.SlewRate, 0,
                            this.OnContactTestEndPointArrivedTick, 2, CONTACTTEST_STABILITY, CONTACTTEST_TARGETDEVIATION);
            }
        }
        /// <summary>
        /// Reached either when the controller arrives at the end value or directly from the switch
        /// handler with NaN; both parameters are unused.
        /// </summary>
        private void OnContactTestEndPointArrivedTick(double targetValue, int delaySec)
        {
            ALVENEX.Documenting.Runtime.TContactRunningPoint contactRunningPoint = (RunningInfo.RunningPoints.Current as ALVENEX.Documenting.Runtime.TContactRunningPoint);
            if (contactRunningPoint != null && contactRunningPoint.SWChannel is SwitchChannel)
            {
                SwitchChannel swChannel = contactRunningPoint.SWChannel as SwitchChannel;
                // Once detached, later switch actions on this ramp are not recorded.
                swChannel.OnSwitchStatusChanged -= new OnSwitchStatusChangedEventHandler(swChannel_OnSwitchStatusChangedForContact);
            }
            //开启下一测试点
            SelreFen.OS.UIHelper.UIThreadSafe(this.TestForm, () =>
                {
                    // Advancing runs on the form's UI thread through UIThreadSafe, which also
                    // starts the next contact point's test when there is one.
                    MoveToNextTestPoint();
                });
        }
        /// <summary>
        /// 数字通道通知通道的开合状态发生了改变
        /// </summary>
        /// <param name="sender">数字通道</param>
        /// <param name="swAction">开合动作</param>
        private void swChannel_OnSwitchStatusChangedForContact(object sender, ref SwitchAction swAction)
        {
            ALVENEX.Documenting.Runtime.TContactRunningPoint contactRunningPoint = (RunningInfo.RunningPoints.Current as ALVENEX.Documenting.Runtime.TContactRunningPoint);
            if (contactRunningPoint != null)
            {
                //将采集的数据记录下来
                SwitchStatus status = swAction.Status;
                // Status and value are copied into locals because swAction is a ref parameter,
                // which a lambda cannot capture.
                TValue actionValue = swAction.Value;
                SelreFen.OS.UIHelper.UIThreadSafe(this.TestForm, () =>
                {
                    // Recording is also marshalled to the form's UI thread through UIThreadSafe.
                    RecordSwitchTestPoint(contactRunningPoint, status, actionValue);
                });
                // The first switch action ends the point as if the end value had been reached: the
                // handler is detached and the next point is started.
                OnContactTestEndPointArrivedTick(double.NaN, 0);
            }
        }
        #endregion
    }
}
