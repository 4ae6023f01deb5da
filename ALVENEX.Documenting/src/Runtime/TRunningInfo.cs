/*
 * Holds everything one calibration run works with: the task, the running point list, the
 * controller, the indicating channels, any contact points, and two slots each for process results
 * and contact results. The base constructor sizes those slots from the task's instrument count.
 * The other constructors chain to it and then refill the slots from stored result tables through
 * the two static setters, which match each stored result to its running point. After a run, the
 * Convert methods turn the slots back into storable result lists, and the HadPoints checks report
 * whether any slot recorded a point.
 */
using System.Collections.Generic;
using System.Data.SQLite;
using System.Drawing;
using SelreFen.Application.Core;
using SelreFen.Data.SQLite;
using ALVENEX.Core;
using ALVENEX.Module.Electric;
using ALVENEX.Module.Controller;
using ALVENEX.Documenting.Types;
using ALVENEX.Documenting.Results;
using ALVENEX.Documenting.Errors;
using ALVENEX.Documenting.Tasks;
using ALVENEX.Core.Module;

namespace ALVENEX.Documenting.Runtime
{
    /// <summary>
    /// 运行时信息对象，作为真正运行时的载体
    /// </summary>
    public class TRunningInfo
    {
        private TTask _Task = null;

        private Image _connectionGraph;
        
        private TRunningState _state = TRunningState.None;

        /// <summary>
        /// 运行时的稳定性判断依据
        /// </summary>
        public StabilityCriteria StabilityCriteria
        {
            get;
            set;
        }

        /// <summary>
        /// 是否需要稳定性判断
        /// </summary>
        public bool IsDUTStabilityNeeded
        {
            get
            {
                // Any StabilityCriteria value other than Reference means the device under test
                // must be checked for stability before readings are taken.
                return this.StabilityCriteria != Types.StabilityCriteria.Reference;
            }
        }

        /// <summary>
        /// 连接示意图
        /// </summary>
        public Image ConnectionGraph
        {
            get { return _connectionGraph; }
            set { _connectionGraph = value; }
        }
        
        /// <summary>
        /// 作业任务
        /// </summary>
        public TTask Task
        {
            get
            {
                return _Task;
            }

            set
            {
                _Task = value;
            }
        }

        /// <summary>
        /// 是否单个被校设备
        /// </summary>
        public bool IsSingleUUT
        {
            get
            {
                return false;
            }
        }
        
        /// <summary>
        /// 输入指示通道组合，只有在LCR测量时才真正使用
        /// </summary>
        public BaseChannel[] IndicatingChannels
        {
            get { return _IndicatingChannels; }
        }

        /// <summary>
        /// Assigned only by the base constructor. Its length decides whether a single-instrument
        /// task gets a second process result slot (two or more channels needed), and
        /// GetElectricalChannels sorts it into two groups.
        /// </summary>
        private BaseChannel[] _IndicatingChannels;

        /// <summary>
        /// 主控制器
        /// </summary>
        public Controller RefController
        {
            get { return _RefController; }
        }

        private Controller _RefController;

        public TRunningPointList RunningPoints
        {
            get { return _RunningPoints; }
            private set { _RunningPoints = value; }
        }

        private TRunningPointList _RunningPoints;

        /// <summary>
        /// 运行状态
        /// </summary>
        public TRunningState State
        {
            get { return _state; }
            set
            {
                // Assigning the state it already holds does nothing and raises no event.
                if (_state != value)
                {
                    if (_state != value)
                    {
                        TRunningState oldState = _state;
                        // The field is updated before the event fires, so a handler reading State
                        // sees the new value, while oldState carries the previous one.
                        _state = value;
                        if (OnRunningStateChanged != null) OnRunningStateChanged(this, _state, oldState);
                    }
                }
            }
        }

        /// <summary>
        /// 是否处于自动运行状态
        /// </summary>
        public bool IsAutoRunning
        {
            get
            {
                return this.State == TRunningState.AutoRunning;
            }
        }

        /// <summary>
        /// 接点运行点列表
        /// </summary>
        public List<TContactRunningPoint> ContactPoints
        {
            get 
            {
                return _ContactPoints; 
            }
            set
            {
                // A null assignment is ignored, so ContactPoints is never null and IsContactExist
                // can read Count without a check.
                if (value != null)
                    _ContactPoints = value;
            }
        }

        /// <summary>
        /// Starts empty, so IsContactExist is false until a constructor supplies contact points.
        /// </summary>
        private List<TContactRunningPoint> _ContactPoints = new List<TContactRunningPoint>(2);

        /// <summary>
        /// 此给方式操作的时候才有效，连续操作时可能没有
        /// </summary>
        public bool IsContactExist
        {
            get
            {
                return this.ContactPoints.Count > 0;
            }
        }

        /// <summary>
        /// 运行结果列表组合，索引0为样本池1的结果点列表，索引1为样本池2的结果点列表
        /// </summary>
        public TRunningProcessResultPointList FirstRunningResultPointList
        {
            // The base constructor fills slot 0 whenever the task has at least one instrument, so
            // it is null only for a count of zero.
            get { return _RunningResultPointListArray[0]; }
        }

        public TRunningProcessResultPointList SecondRunningResultPointList
        {
            // Can be null: with one instrument it is created only when at least two indicating
            // channels are given, so callers check it before use.
            get { return _RunningResultPointListArray[1]; }
        }

        /// <summary>
        /// Both slots start null and are filled only in the base constructor, according to the
        /// task's instrument count.
        /// </summary>
        private TRunningProcessResultPointList[] _RunningResultPointListArray = new TRunningProcessResultPointList[2];

        /// <summary>
        /// 接点结果列表组合，索引0为样本池1的接点结果点列表，索引1为样本池2的结果点列表
        /// </summary>
        public TRunningContactResultPointList[] ContactRunningResultPointListArray
        {
            get { return _ContactRunningResultPointListArray; }
        }

        /// <summary>
        /// With two or more instruments slot 0 belongs to instrument 0 and slot 1 to instrument 1.
        /// </summary>
        private TRunningContactResultPointList[] _ContactRunningResultPointListArray = new TRunningContactResultPointList[2];

        /// <summary>
        /// Raised by the State setter with the sender, the new state and the old state, in that
        /// order.
        /// </summary>
        public event RunningStateChangedHandle OnRunningStateChanged;
        
        /// <summary>
        /// 构造方法（无压point表构造方法）
        /// </summary>
        /// <param name="controller"></param>
        /// <param name="task"></param>
        /// <param name="runningPointList"></param>
        /// <param name="indicatingChs"></param>
        public TRunningInfo(Image connectionGraph, StabilityCriteria stabilityCriteria,
            TTask task,
            TRunningPointList runningPointList,
            Controller controller,
            BaseChannel[] indicatingChs)
        {
            ConnectionGraph = connectionGraph;
            this.StabilityCriteria=stabilityCriteria;

            Task = task;
            _IndicatingChannels = indicatingChs;
            _RefController = controller;            
            RunningPoints = runningPointList;
            // task must not be null, because its instrument count is read here. A count of zero or
            // less leaves every result slot null.
            int uutInstrumentCount = task.InstrumentsCount;
            // With one instrument, both contact slots and the first process slot wrap
            // Instruments[0]. For example, two indicating channels and one instrument give two
            // process slots for the same device.
            if (uutInstrumentCount == 1)
            {
                _RunningResultPointListArray[0] = new TRunningProcessResultPointList(task.Instruments[0]);
                _ContactRunningResultPointListArray[0] = new TRunningContactResultPointList(task.Instruments[0]);
                _ContactRunningResultPointListArray[1] = new TRunningContactResultPointList(task.Instruments[0]);
                // The second process slot also wraps Instruments[0], but only when two or more
                // indicating channels exist, so a one-channel setup keeps it null.
                if (_IndicatingChannels != null && _IndicatingChannels.Length >= 2)
                {
                    _RunningResultPointListArray[1] = new TRunningProcessResultPointList(task.Instruments[0]);
                }
            }
            else if (uutInstrumentCount >= 2)
            {
                _RunningResultPointListArray[0] = new TRunningProcessResultPointList(task.Instruments[0]);
                _RunningResultPointListArray[1] = new TRunningProcessResultPointList(task.Instruments[1]);
                _ContactRunningResultPointListArray[0] = new TRunningContactResultPointList(task.Instruments[0]);
                _ContactRunningResultPointListArray[1] = new TRunningContactResultPointList(task.Instruments[1]);
            }
        }

        /// <summary>
        /// 另外一种带Point表构造方法.
        /// </summary> 
        /// <param name="controller">控制器对象</param>
        /// <param name="task">校验任务</param>
        /// <param name="runningPointList">运行点列表</param>
        /// <param name="indicatingChs">指示 通道列表</param>
        /// <param name="contactPoints">接点列表</param>
        public TRunningInfo(Image connectionGraph, StabilityCriteria stabilityCriteria,
            TTask task,
            TRunningPointList runningPointList,
            Controller controller,
            BaseChannel[] indicatingChs,
            List<TContactRunningPoint> contactPoints)
            : this(connectionGraph,stabilityCriteria,task, runningPointList, controller, indicatingChs)
        {
            // Runs after the base constructor has built the result slots. A null contactPoints
            // keeps the empty default list, because the setter ignores null.
            this.ContactPoints = contactPoints;
        }

        /// <summary>        
        /// 带校验数据的构造方法
        /// </summary>        
        /// <param name="controller">控制器对象</param>
        /// <param name="task">校验任务</param>
        /// <param name="runningPointList">运行点列表</param>
        /// <param name="indicatingChs">指示通道列表</param>
        /// <param name="processResultsPointLists">结果表</param>
        public TRunningInfo(Image connectionGraph, StabilityCriteria stabilityCriteria,
            TTask task,
            TRunningPointList runningPointList,
            Controller controller,
            BaseChannel[] indicatingChs,
            List<TProcessResultPointList> processResultsPointLists)
            : this(connectionGraph, stabilityCriteria, task, runningPointList, controller, indicatingChs)
        {
            // A null table leaves the empty slots from the base constructor. With one instrument,
            // the first two stored lists fill the first and second slots, both resolved against
            // instrument index 0. With two or more instruments, the second list is resolved
            // against index 1 with Instruments[1].ErrorInfo. Lists past the second are not read.
            if (processResultsPointLists != null)
            {
                int uutInstrumentCount = task.InstrumentsCount;
                if (uutInstrumentCount == 1)
                {
                    if (FirstRunningResultPointList != null && processResultsPointLists.Count >= 1)
                    {
                        SetRunningProcessResultPointListData(FirstRunningResultPointList, 0, task.Instruments[0].ErrorInfo, runningPointList, processResultsPointLists[0]);
                    }
                    if (SecondRunningResultPointList != null && processResultsPointLists.Count >= 2)
                    {
                        SetRunningProcessResultPointListData(SecondRunningResultPointList, 0, task.Instruments[0].ErrorInfo, runningPointList, processResultsPointLists[1]);
                    }
                }
                else if (uutInstrumentCount >= 2)
                {
                    if (FirstRunningResultPointList != null && processResultsPointLists.Count >= 1)
                    {
                        SetRunningProcessResultPointListData(FirstRunningResultPointList, 0, task.Instruments[0].ErrorInfo, runningPointList, processResultsPointLists[0]);
                    }
                    if (SecondRunningResultPointList != null && processResultsPointLists.Count >= 2)
                    {
                        SetRunningProcessResultPointListData(SecondRunningResultPointList, 1, task.Instruments[1].ErrorInfo, runningPointList, processResultsPointLists[1]);
                    }
                }
            }
        }
        /// <summary>        
        /// 带校验数据的构造方法
        /// </summary>        
        /// <param name="controller">控制器对象</param>
        /// <param name="task">校验任务</param>
        /// <param name="runningPointList">运行点列表</param>
        /// <param name="indicatingChs">指示通道列表</param>
        /// <param name="processResultsPointLists">结果表</param>
        public TRunningInfo(Image connectionGraph, StabilityCriteria stabilityCriteria,
            TTask task,
            TRunningPointList runningPointList,
            Controller controller,
            BaseChannel[] indicatingChs,
            List<TProcessResultPointList> processResultsPointLists,
            List<TProcessResultPointList> otherProcessResultsPointLists)
            : this(connectionGraph, stabilityCriteria, task, runningPointList, controller, indicatingChs)
        {
            // Nothing is loaded unless both tables are non-null. With one instrument only
            // processResultsPointLists is read, as in the single-table constructor. With two or
            // more instruments, the second slot takes the first entry of
            // otherProcessResultsPointLists for instrument 1 instead of the second entry of
            // processResultsPointLists.
            if (processResultsPointLists != null && otherProcessResultsPointLists!=null)
            {
                int uutInstrumentCount = task.InstrumentsCount;
                if (uutInstrumentCount == 1)
                {
                    if (FirstRunningResultPointList != null && processResultsPointLists.Count >= 1)
                    {
                        SetRunningProcessResultPointListData(FirstRunningResultPointList, 0, task.Instruments[0].ErrorInfo, runningPointList, processResultsPointLists[0]);
                    }
                    if (SecondRunningResultPointList != null && processResultsPointLists.Count >= 2)
                    {
                        SetRunningProcessResultPointListData(SecondRunningResultPointList, 0, task.Instruments[0].ErrorInfo, runningPointList, processResultsPointLists[1]);
                    }
                }
                else if (uutInstrumentCount >= 2)
                {
                    if (FirstRunningResultPointList != null && processResultsPointLists.Count >= 1)
                    {
                        SetRunningProcessResultPointListData(FirstRunningResultPointList, 0, task.Instruments[0].ErrorInfo, runningPointList, processResultsPointLists[0]);
                    }
                    if (SecondRunningResultPointList != null && otherProcessResultsPointLists.Count >= 1)
                    {
                        SetRunningProcessResultPointListData(SecondRunningResultPointList, 1, task.Instruments[1].ErrorInfo, runningPointList, otherProcessResultsPointLists[0]);
                    }
                }
            }
        }

        /// <summary>
        /// 带校验数据的构造方法
        /// </summary>
        /// <param name="controller">控制器对象</param>
        /// <param name="task">校验任务</param>
        /// <param name="runningPointList">运行点列表</param>
        /// <param name="indicatingChs">指示通道列表</param>
        /// <param name="contactPoints">接点列表</param>
        /// <param name="processResultsPointLists">结果表</param>
        /// <param name="contactResultPointList">接点结果表</param>
        public TRunningInfo(Image connectionGraph, StabilityCriteria stabilityCriteria,
            TTask task,
            TRunningPointList runningPointList,
            Controller controller,
            BaseChannel[] indicatingChs,
            List<TProcessResultPointList> processResultsPointLists,
            List<TContactResultPointList> contactResultPointList,
            List<TContactRunningPoint> contactPoints)
            : this(connectionGraph, stabilityCriteria, task, runningPointList, controller, indicatingChs, contactPoints)
        {
            // The chained constructor has already stored contactPoints before this runs. Process
            // results then load under the same rules as the single-table constructor.
            if (processResultsPointLists != null)
            {
                int uutInstrumentCount = task.InstrumentsCount;
                if (uutInstrumentCount == 1)
                {
                    if (FirstRunningResultPointList != null && processResultsPointLists.Count >= 1)
                    {
                        SetRunningProcessResultPointListData(FirstRunningResultPointList, 0, task.Instruments[0].ErrorInfo, runningPointList, processResultsPointLists[0]);
                    }
                    if (SecondRunningResultPointList != null && processResultsPointLists.Count >= 2)
                    {
                        SetRunningProcessResultPointListData(SecondRunningResultPointList, 0, task.Instruments[0].ErrorInfo, runningPointList, processResultsPointLists[1]);
                    }
                }
                else if (uutInstrumentCount >= 2)
                {
                    if (FirstRunningResultPointList != null && processResultsPointLists.Count >= 1)
                    {
                        SetRunningProcessResultPointListData(FirstRunningResultPointList, 0, task.Instruments[0].ErrorInfo, runningPointList, processResultsPointLists[0]);
                    }
                    if (SecondRunningResultPointList != null && processResultsPointLists.Count >= 2)
                    {
                        SetRunningProcessResultPointListData(SecondRunningResultPointList, 1, task.Instruments[1].ErrorInfo, runningPointList, processResultsPointLists[1]);
                    }
                }
            }
            // Contact tables are matched by position: table i fills contact slot i using
            // contactPoints[i]. contactPoints therefore needs an entry for every table index.
            if (contactResultPointList != null)
            {
                SetRunningContactResultPointListData(ContactRunningResultPointListArray, contactPoints,contactResultPointList);
            }
        }

        /// <summary>
        /// Returns each calibration point's SetValue in the same order. An empty input gives an
        /// empty list.
        /// </summary>
        private List<TValue> CalpointToTValue(List<TPoint> cals)
        {
            List<TValue> vals = new List<TValue>();
            for (int i = 0; i < cals.Count; i++)
            {
                vals.Add(cals[i].SetValue);
            }
            return vals;
        }

        /// <summary>
        /// 将当前运行时信息对象转换成结果点列表.
        /// 用于RTD载入数据,最多两次测量数据.
        /// </summary>
        public List<TProcessResultPointList> ConvertToRTDDialPartProcessResultPointLists(int uutInstrumentIndex)
        {
            // Returns up to two non-empty lists in slot order, whatever the instrument count. An
            // empty first slot is skipped, so entry 0 of the result may then hold the second
            // slot's data. The first slot must not be null.
            List<TProcessResultPointList> processResultPointLists = new List<TProcessResultPointList>(2);
            TProcessResultPointList temp = this.FirstRunningResultPointList.ConvertToResultPointList();
            if (temp.Count > 0)
            {
                processResultPointLists.Add(temp);
            }
            if (this.SecondRunningResultPointList != null)
            {
                temp = this.SecondRunningResultPointList.ConvertToResultPointList();
                if(temp.Count>0)
                    processResultPointLists.Add(temp);
            }
            return processResultPointLists;
        }


        /// <summary>
        /// 将当前运行时信息对象转换成结果点列表.
        /// 单台仪器时，返回所有有效的结果点列表；多台仪器时，返回指定仪器的结果点列表
        /// </summary>
        public List<TProcessResultPointList> ConvertToProcessResultPointLists(int uutInstrumentIndex)
        {
            List<TProcessResultPointList> processResultPointLists = new List<TProcessResultPointList>(2);
            TProcessResultPointList temp;
            // With one instrument both slots belong to that instrument, so each non-empty one is
            // returned. With more, only the slot for uutInstrumentIndex is converted: 0 selects
            // the first slot and any other value the second. For example, index 1 on a
            // two-instrument task gives at most one list, taken from the second slot.
            if(this.Task.InstrumentsCount==1)
            {
                temp = this.FirstRunningResultPointList.ConvertToResultPointList();
                if (temp.Count > 0)
                {
                    processResultPointLists.Add(temp);
                }
                if (this.SecondRunningResultPointList != null)
                {
                    temp = this.SecondRunningResultPointList.ConvertToResultPointList();
                    if (temp.Count > 0)
                        processResultPointLists.Add(temp);
                }
            }
            else
            {
                if (uutInstrumentIndex == 0)
                {
                    temp = this.FirstRunningResultPointList.ConvertToResultPointList();
                    if (temp.Count > 0)
                        processResultPointLists.Add(temp);
                }
                else
                {
                    temp = this.SecondRunningResultPointList.ConvertToResultPointList();
                    if (temp.Count > 0)
                        processResultPointLists.Add(temp);
                }
            }
            return processResultPointLists;
        }

        /// <summary>
        /// 判断结果点列表是否含有有效点，这个方法只是判断清除点的执行判断。如果出现部分有效点之后就必须执行清除点，所以只需要找到一个有效点之后就返回true
        /// </summary>
        /// <returns></returns>
        public bool IsProcessResultPointListsHadPoints()
        {
            // Returns true at the first slot that holds a recorded point. Null slots are skipped,
            // so two empty or null slots give false.
            if (_RunningResultPointListArray != null)
            {
                foreach (TRunningProcessResultPointList element in _RunningResultPointListArray)
                {
                    if (element != null && element.ActualRunningResultPointCount > 0) return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 将当前运行时信息对象转换成接点结果表
        /// </summary>
        public List<TContactResultPointList> ConvertToContactResultPointLists()
        {
            List<TContactResultPointList> contactResultPointLists = new List<TContactResultPointList>(2);
            // Each non-null slot is converted and kept unless conversion returns null, giving zero
            // to two tables in slot order. With one instrument, both slots describe the same
            // instrument.
            if (ContactRunningResultPointListArray != null)
            {
                foreach (TRunningContactResultPointList element in ContactRunningResultPointListArray)
                {
                    if (element != null)
                    {
                        TContactResultPointList temp = element.ConvertToContactResultPointList();
                        if(temp!=null)
                            contactResultPointLists.Add(temp);
                    }
                }
            }
            return contactResultPointLists;
        }

        /// <summary>
        /// 判断接点列表中是否有有效点，在运行结束，进行开关判断，清除选择时用这个方法
        /// </summary>
        /// <returns></returns>
        public bool IsContactResultPointListsHadPoints()
        {
            // Stops at the first contact slot with a recorded point. Null or empty slots give
            // false.
            if (ContactRunningResultPointListArray != null)
            {
                foreach (TRunningContactResultPointList element in ContactRunningResultPointListArray)
                {
                    if (element != null && element.ActualRunningResultPointCount > 0) return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 获取电子通道
        /// </summary>
        /// <returns></returns>
        public ElectricalChannel[] GetElectricalChannels()
        {
            // Returns null when there are no indicating channels. Otherwise it returns a fixed
            // two-entry array: CHA-group channels go to entry 0 and the rest to entry 1. If two
            // channels land on the same entry, the later one in IndicatingChannels wins.
            // Non-electrical channels are skipped, so an entry can stay null.
            if (IndicatingChannels != null && IndicatingChannels.Length > 0)
            {
                ElectricalChannel[] channels = new ElectricalChannel[2];
                foreach (BaseChannel element in IndicatingChannels)
                {
                    ElectricalChannel temp = element as ElectricalChannel;
                    if (temp != null)
                    {
                        if (temp.IsInCHAGroup) channels[0] = temp;
                        else channels[1] = temp;
                    }
                }
                return channels;
            }
            return null;
        }

        /// <summary>
        /// 获取开关通道列表
        /// </summary>
        /// <returns></returns>
        public List<SwitchChannel> GetContactChannels()
        {
            // Collects each contact point's switch channel in list order. Null points, and points
            // whose SWChannel is not a SwitchChannel, are left out, so the list can be shorter
            // than ContactPoints.
            List<SwitchChannel> switchChannels = new List<SwitchChannel>(2);
            if (ContactPoints != null)
            {
                foreach (TContactRunningPoint temp in this.ContactPoints)
                {
                    if (temp != null && temp.SWChannel is SwitchChannel)
                    {
                        switchChannels.Add(temp.SWChannel as SwitchChannel);
                    }
                }
            }
            return switchChannels;
        }

        /// <summary>
        ///  获取配置的样本池通道
        /// </summary>
        /// <param name="uutIndex"></param>
        /// <returns></returns>
        public BaseChannel[] GetStandardInputChannels(int uutIndex)
        {
            return IndicatingChannels;
        }

        /// <summary>
        /// 设置运行点的结果表,注意，这里已经将正向还是负向也考虑了。
        /// </summary>
        /// <param name="runningProcessResultPointList">结果表</param>
        /// <param name="errorInfo">误差信息</param>
        /// <param name="runningPoints">该运行点</param>
        /// <param name="processResultPointList">结果表数据</param>
        public static void SetRunningProcessResultPointListData(TRunningProcessResultPointList runningProcessResultPointList, int instrumentIndex, TErrorInfo errorInfo, TRunningPointList runningPoints, TProcessResultPointList processResultPointList)
        {
            // Works only for instrument index 0 or 1 with non-null inputs; otherwise the target
            // list is left as it was. Each stored result is looked up by instrument, repeat index,
            // process direction and process index, so direction is part of the key. Results with
            // no matching running point are dropped.
            if (processResultPointList != null && runningPoints != null && instrumentIndex >= 0 && instrumentIndex <= 1)
            {
                int processCount = processResultPointList.Count;
                for (int i = 0; i < processCount; i++)
                {
                    List<TProcessResultPoint> cycleRunningResultPointList = processResultPointList[i];
                    if (cycleRunningResultPointList != null)
                    {
                        foreach (TProcessResultPoint resultPoint in cycleRunningResultPointList)
                        {
                            TProcessRunningPoint processRunningPoint = runningPoints.GetProcessRunningPoint(instrumentIndex, resultPoint.RepeatIndex, resultPoint.ProcessDirection, resultPoint.ProcessIndex);
                            if (processRunningPoint != null)
                            {
                                TCompositionRunningPoint composingPoint = processRunningPoint as TCompositionRunningPoint;
                                // A composition point spans two devices. Index 0 takes its first
                                // device point and index 1 its second, so each result is tied to
                                // its own device's point.
                                if (composingPoint != null) processRunningPoint = instrumentIndex == 0 ? composingPoint.FirstDevicePoint : composingPoint.SecondDevicePoint;
                                // The result is stored under the resolved running point, together
                                // with that instrument's error info.
                                runningProcessResultPointList[processRunningPoint] = new TRunningProcessResultPoint(processRunningPoint, resultPoint, errorInfo);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 设置接点控制结果
        /// </summary>
        /// <param name="contactRunningResultPointListArray">接点运行结果</param>
        /// <param name="contactPoints">接点结果点列表</param>
        /// <param name="contactResultPointLists">接点结果表</param>
        public static void SetRunningContactResultPointListData(TRunningContactResultPointList[] contactRunningResultPointListArray, List<TContactRunningPoint> contactPoints, List<TContactResultPointList> contactResultPointLists)
        {
            // At most two tables can be given, because the slot array has two entries. Each table
            // index also needs a matching entry in contactPoints.
            if (contactResultPointLists != null && contactResultPointLists.Count > 0)
            {
                for (int i = 0; i < contactResultPointLists.Count; i++)
                {
                    TContactResultPointList contactResultPointList = contactResultPointLists[i];
                    if (contactResultPointList != null)
                    {
                        // The slot takes the stored table's instrument, replacing the one the
                        // constructor assigned.
                        contactRunningResultPointListArray[i].Instrument = contactResultPointList.Instrument;
                        for (int j = 0; j < contactResultPointList.Count; j++)
                        {
                            foreach (KeyValuePair<int, TContactResultPoint> element in contactResultPointList[j])
                            {
                                // Every stored entry is rebuilt against the same contact point,
                                // contactPoints[i], using its own switch state and action value.
                                // It is then placed under that point's repeat index and the switch
                                // state.
                                TRunningContactResultPoint runningResultPoint = new TRunningContactResultPoint(contactPoints[i], element.Value.SWState, element.Value.ActionValue, contactPoints[i].ErrorInfo);
                                contactRunningResultPointListArray[i][contactPoints[i].RepeatIndex, element.Value.SWState] = runningResultPoint;
                            }
                        }
                    }
                }
            }
        }
    }
}
