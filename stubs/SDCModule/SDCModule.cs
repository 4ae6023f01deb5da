// Stands in for the SDCModule SDK's engine (SDCModule.SDCModule): the session with one HART device. It
// identifies the device with command 0, builds the menus and variables of its description (DDLibrary.cs),
// reads and writes the variables with the description's commands, and keeps the variables of the shown
// screen up to date, all through the ISDCCommunicationSupport the host hands it.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using SDCModule.SDCDrawClass;
using SDCModule.SDCSupportModule;

namespace SDCModule
{
    public class SDCModule : IDisposable
    {
        /// <summary>Error codes the start reports: no reply to command 0, refused, another device, no communication support.</summary>
        public const uint ErrorNoDevice = 1, ErrorDeviceRefused = 2, ErrorOtherDevice = 3, ErrorNoCommunication = 4;
        /// <summary>UI update message: a refresh of the shown variables completed.</summary>
        public const uint UI_UPDATE_COMPLETED_DASHBOARD = 0x11100002;

        [DllImport("SDCDll.dll")]
        private static extern uint GetPermittedLog();

        const byte AbnormalDeviceStatusMask = 0x80 | 0x08 | 0x04 | 0x02 | 0x01;
        static readonly object syncObject = new object();
        static SDCModule instance = null;

        readonly object commLock = new object();
        readonly List<DDVariable> variables = new List<DDVariable>();
        readonly Dictionary<DDVariable, List<SDCDrawBase>> drawnVariables = new Dictionary<DDVariable, List<SDCDrawBase>>();
        List<IntPtr> activeVariables = new List<IntPtr>();
        DDMenu description = null;
        Thread startThread = null;
        Thread updateThread = null;
        volatile bool isPaused = true;
        volatile bool isCommEnabled = false;
        volatile bool isQuit = false;
        int updatePeriod = 500;
        uint ignoreDeviceStatusCount = 0;

        public static SDCModule SDCInstance
        {
            get
            {
                lock (syncObject)
                {
                    if (instance == null)
                    {
                        instance = new SDCModule();
                    }
                    return instance;
                }
            }
        }

        protected SDCModule()
        {
            SDCLanguage = "en";
            SDCDDLibraryPath = "DD";
            WaitSDCModuleStartTimeInMS = 30000;
            WaitSDCModuleCloseTimeInMS = 3000;
            WaitSDCModuleReadyToCloseTimeInMS = 1000;
            SDCModuleState = SDCModuleOperatingState.Idle;
        }

        public event NotifyUIUpdateAsyncEventHandler NotifyUIUpdateAsyncEvent;

        public ISDCCommunicationSupport CommunicationSupport { get; set; }
        public ISDCMethodSupport MethodSupport { get; set; }
        public ISDCLogSupport LogSupport { get; set; }
        public DeviceIdentity DeviceIdentity { get; set; }
        public SystemSleepEventHandler SystemSleepEvent { get; set; }
        public SDCModuleOperatingInfoEventHandler SDCModuleOperatingInfo { get; set; }
        public string SDCLanguage { get; set; }
        public string SDCDDLibraryPath { get; set; }
        public uint WaitSDCModuleStartTimeInMS { get; set; }
        public uint WaitSDCModuleCloseTimeInMS { get; set; }
        public uint WaitSDCModuleReadyToCloseTimeInMS { get; set; }
        public SDCModuleOperatingState SDCModuleState { get; private set; }

        /// <summary>The communication status byte of the last reply (0 when it had no communication error).</summary>
        public byte StandardCommStatus { get; private set; }

        /// <summary>The field device status byte of the last reply.</summary>
        public byte DeviceStatus { get; private set; }

        /// <summary>The root menu of the device's description; null until the start has completed.</summary>
        public SDCDrawMenu RootMenu { get; private set; }

        public void SetUpdatePeriod(int periodInMS)
        {
            updatePeriod = Math.Max(50, periodInMS);
        }

        #region Start, threads, communication switch
        /// <summary>Starts the thread that identifies the device and loads its description; progress goes to SDCModuleOperatingInfo.</summary>
        public bool RunStartSDCModuleThread()
        {
            if (startThread != null && startThread.IsAlive)
            {
                return false;
            }
            SDCModuleState = SDCModuleOperatingState.Idle;
            startThread = new Thread(StartSDCModule);
            startThread.IsBackground = true;
            startThread.Start();
            return true;
        }

        void StartSDCModule()
        {
            bool isUserCancel = false;
            if (CommunicationSupport == null)
            {
                Fail(ErrorNoCommunication);
                return;
            }
            if (LogSupport != null)
            {
                LogSupport.LogSetup();
            }
            Report(0, 0, 0, SDCModuleOperatingState.Idle, ref isUserCancel);

            // Command 0 at the polling address gives the device's identity and so its long address.
            DeviceIdentity asked = DeviceIdentity;
            DeviceIdentity polled = new DeviceIdentity(asked.PollingAddress);
            byte status;
            byte[] reply;
            int code = CommunicationSupport.SendCommand(polled, 0, null, out status, out reply);
            if (code < 0 || reply == null || reply.Length < 12)
            {
                Fail(ErrorNoDevice);
                return;
            }
            if (code != 0)
            {
                Fail(ErrorDeviceRefused);
                return;
            }
            polled.ExpandedDeviceType = (ushort)(reply[1] << 8 | reply[2]);
            polled.UniversalRevision = reply[4];
            polled.DeviceRevision = reply[5];
            polled.DeviceID = (uint)(reply[9] << 16 | reply[10] << 8 | reply[11]);
            if (asked.IsIdentified && (asked.ExpandedDeviceType != polled.ExpandedDeviceType || asked.DeviceID != polled.DeviceID))
            {
                Fail(ErrorOtherDevice);
                return;
            }
            DeviceIdentity = polled;
            Log(0x100, string.Format("Device type {0:X4} revision {1} ID {2:X6} at polling address {3}", polled.ExpandedDeviceType, polled.DeviceRevision, polled.DeviceID, polled.PollingAddress));
            Report(0, 0, 10, SDCModuleOperatingState.Idle, ref isUserCancel);

            lock (variables)
            {
                variables.Clear();
                description = DDLibrary.Build(variables);
            }

            // Every command that reads variables is sent once, so the screens open with the device's values.
            List<byte> commands = ReadCommandsOf(variables);
            for (int i = 0; i < commands.Count; i++)
            {
                if (isUserCancel)
                {
                    SDCModuleState = SDCModuleOperatingState.Idle;
                    return;
                }
                if (Read(commands[i]) == RETURNCODE.NO_RESPONSE)
                {
                    Fail(ErrorNoDevice);
                    return;
                }
                Report(0, 0, (uint)(10 + 85 * (i + 1) / commands.Count), SDCModuleOperatingState.Idle, ref isUserCancel);
            }

            RootMenu = new SDCDrawMenu(description);
            RootMenu.FillButton();
            isQuit = false;
            isPaused = true;
            updateThread = new Thread(UpdateLoop);
            updateThread.IsBackground = true;
            updateThread.Start();
            SDCModuleState = SDCModuleOperatingState.READY_TO_INTERACT;
            Report(0, 0, 100, SDCModuleOperatingState.Started, ref isUserCancel);
        }

        void Fail(uint errorCode)
        {
            bool isUserCancel = false;
            SDCModuleState = SDCModuleOperatingState.Error;
            Log(0x200, string.Format("SDCModule start failed with error {0}", errorCode));
            Report(errorCode, 0, 0, SDCModuleOperatingState.Error, ref isUserCancel);
        }

        void Report(uint errorCode, uint warningCode, uint progress, SDCModuleOperatingState state, ref bool isUserCancel)
        {
            SDCModuleOperatingInfoEventHandler handler = SDCModuleOperatingInfo;
            if (handler != null)
            {
                handler(errorCode, warningCode, progress, ref isUserCancel, state);
            }
        }

        public void PauseSDCModuleMainThreads()
        {
            isPaused = true;
        }

        public void ContinueSDCModuleMainThreads()
        {
            isPaused = false;
        }

        public void EnableAppCommunicationRequest()
        {
            isCommEnabled = true;
        }

        public void DisableAppCommunicationRequest()
        {
            isCommEnabled = false;
        }

        /// <summary>The variables the shown screen holds: the update thread reads them every update period.</summary>
        public void RefreshActiveVariableList(List<IntPtr> list)
        {
            activeVariables = new List<IntPtr>(list);
        }

        /// <summary>Reads the given variables from the device now.</summary>
        public RETURNCODE ReadVariables(List<IntPtr> list)
        {
            RETURNCODE result = RETURNCODE.OK;
            foreach (byte command in ReadCommandsOf(VariablesOf(list)))
            {
                RETURNCODE read = Read(command);
                if (read != RETURNCODE.OK)
                {
                    result = read;
                }
            }
            return result;
        }

        void UpdateLoop()
        {
            while (!isQuit)
            {
                if (SystemSleepEvent != null)
                {
                    SystemSleepEvent(updatePeriod);
                }
                else
                {
                    Thread.Sleep(updatePeriod);
                }
                if (isQuit || isPaused || !isCommEnabled)
                {
                    continue;
                }
                List<DDVariable> shown = VariablesOf(activeVariables);
                if (shown.Count == 0)
                {
                    continue;
                }
                foreach (byte command in ReadCommandsOf(shown))
                {
                    if (isQuit || isPaused || !isCommEnabled || Read(command) != RETURNCODE.OK)
                    {
                        break;
                    }
                }
                NotifyUIUpdateAsyncEventHandler handler = NotifyUIUpdateAsyncEvent;
                if (handler != null)
                {
                    handler(UI_UPDATE_COMPLETED_DASHBOARD, (uint)shown.Count);
                }
            }
        }
        #endregion

        #region Variables
        List<DDVariable> VariablesOf(List<IntPtr> handles)
        {
            List<DDVariable> list = new List<DDVariable>();
            foreach (IntPtr handle in handles)
            {
                DDVariable variable = DDVariable.FromHandle(handle);
                if (variable != null && !list.Contains(variable))
                {
                    list.Add(variable);
                }
            }
            return list;
        }

        static List<byte> ReadCommandsOf(List<DDVariable> list)
        {
            List<byte> commands = new List<byte>();
            foreach (DDVariable variable in list)
            {
                if (!commands.Contains(variable.ReadCommand))
                {
                    commands.Add(variable.ReadCommand);
                }
            }
            return commands;
        }

        /// <summary>Sends a read command; the variables it carries take their values and their drawn items are told.</summary>
        internal RETURNCODE Read(byte command)
        {
            byte[] reply;
            RETURNCODE result = Transact(command, null, out reply);
            if (result != RETURNCODE.OK)
            {
                return result;
            }
            List<DDVariable> changed = new List<DDVariable>();
            lock (variables)
            {
                foreach (DDVariable variable in variables)
                {
                    if (variable.ReadCommand == command && variable.Decode(reply))
                    {
                        changed.Add(variable);
                    }
                }
            }
            foreach (DDVariable variable in changed)
            {
                RaiseUpdate(variable, UpdateType.UPDATE_VARIABLE);
            }
            return RETURNCODE.OK;
        }

        /// <summary>
        /// Writes a value with the variable's write command; the request carries the values of the other
        /// variables written by that command as they are. The device's value is read back after the write;
        /// a value the device does not take stays pending (IsDataBaseDisplayValueChanged).
        /// </summary>
        internal RETURNCODE Write(DDVariable variable, object value)
        {
            return Write(new List<DDVariable> { variable }, new List<object> { value });
        }

        /// <summary>Writes new values of variables that one write command carries, in one request.</summary>
        internal RETURNCODE Write(List<DDVariable> written, List<object> values)
        {
            DDVariable variable = written.Count > 0 ? written[0] : null;
            if (variable == null || written.Exists(v => v.IsReadOnly || v.WriteCommand != variable.WriteCommand) || values.Contains(null))
            {
                return RETURNCODE.INVALID_VALUE;
            }
            for (int i = 0; i < written.Count; i++)
            {
                written[i].EditValue = values[i];
            }
            byte[] request = new byte[variable.WriteSize];
            List<DDVariable> partners = new List<DDVariable>();
            lock (variables)
            {
                partners.AddRange(variables.FindAll(v => v.WriteCommand == variable.WriteCommand));
            }
            foreach (DDVariable partner in partners)
            {
                if (partner.Value == null && partner.EditValue == null)
                {
                    Read(partner.ReadCommand);
                }
                partner.Encode(request);
            }
            byte[] reply;
            RETURNCODE result = Transact(variable.WriteCommand, request, out reply);
            if (result == RETURNCODE.OK)
            {
                written.ForEach(v => v.EditValue = null);
                Read(variable.ReadCommand);
            }
            written.ForEach(v => RaiseUpdate(v, UpdateType.UPDATE_VARIABLE));
            return result;
        }

        /// <summary>Keeps a value the user set for a variable of a write-as-one relation until the relation is written.</summary>
        internal RETURNCODE SetPending(DDVariable variable, object value)
        {
            if (variable == null || variable.IsReadOnly || value == null)
            {
                return RETURNCODE.INVALID_VALUE;
            }
            variable.EditValue = value;
            RaiseUpdate(variable, UpdateType.UPDATE_VARIABLE);
            return RETURNCODE.OK;
        }

        /// <summary>The variables of a write-as-one relation.</summary>
        public List<IntPtr> GetWAOVariables(uint waoID)
        {
            lock (variables)
            {
                return variables.FindAll(v => waoID != 0 && v.WAORelationID == waoID).ConvertAll(v => v.Handle);
            }
        }

        /// <summary>Writes the variables of a write-as-one relation together, with the values set for them.</summary>
        public RETURNCODE WriteWAO(uint waoID)
        {
            List<DDVariable> related = VariablesOf(GetWAOVariables(waoID));
            return related.Count == 0 ? RETURNCODE.NOT_FOUND : Write(related, related.ConvertAll(v => v.EditValue ?? v.Value));
        }

        /// <summary>Drops the values set for a write-as-one relation that were not written.</summary>
        public void DiscardWAO(uint waoID)
        {
            foreach (DDVariable variable in VariablesOf(GetWAOVariables(waoID)))
            {
                variable.EditValue = null;
                RaiseUpdate(variable, UpdateType.UPDATE_VARIABLE);
            }
        }

        /// <summary>
        /// Starts a method on its own thread: a dialog (through the host's method support) asks for the new
        /// value of each of its variables in turn, then they are written together and the result is shown.
        /// </summary>
        internal bool RunMethod(DDMethod method)
        {
            ISDCMethodSupport support = MethodSupport;
            if (support == null || support.ConstructMethodDialogSyncEvent == null || support.ShowMethodsDataSyncEvent == null)
            {
                return false;
            }
            Thread thread = new Thread(() => RunMethodSteps(support, method));
            thread.IsBackground = true;
            thread.Start();
            return true;
        }

        void RunMethodSteps(ISDCMethodSupport support, DDMethod method)
        {
            MethodCall call = new MethodCall(method.Label);
            if (support.NotifyMethodExecutingEvent != null)
            {
                support.NotifyMethodExecutingEvent(true);
            }
            try
            {
                if (support.ConstructMethodDialogSyncEvent(call.Handle) != RETURNCODE.NORMAL)
                {
                    return;
                }
                List<DDVariable> edits = method.Items.ConvertAll(item => (DDVariable)item);
                List<object> values = new List<object>();
                foreach (DDVariable variable in edits)
                {
                    string unit = variable.UnitVariable == null ? string.Empty : " (" + variable.UnitVariable.DisplayValue + ")";
                    call.ShowType = UI_DATA_TYPE.EDIT_BOX_1;
                    call.Text = "Enter the new " + variable.Label + unit + ".";
                    call.Help = variable.Help;
                    call.EditValue = variable.EditText;
                    call.MaxLength = 20;
                    call.Decimals = 6;
                    if (!ShowMethodStep(support, call))
                    {
                        return;
                    }
                    values.Add(variable.Parse(call.EditValue));
                }
                RETURNCODE result = Write(edits, values);
                call.ShowType = UI_DATA_TYPE.MESSAGE_BOX;
                call.Text = result == RETURNCODE.OK
                    ? "The device took the new values: " + string.Join(", ", edits.ConvertAll(v => v.Label + " " + v.DisplayValue).ToArray()) + "."
                    : "The device did not take the new values (" + result + ").";
                ShowMethodStep(support, call);
            }
            finally
            {
                if (support.CloseMethodDialogSyncEvent != null)
                {
                    support.CloseMethodDialogSyncEvent(call.Handle);
                    // The host's dialog finishes closing on its UI thread; the end of the method is told after it.
                    Thread.Sleep((int)WaitSDCModuleReadyToCloseTimeInMS);
                }
                call.Close();
                if (support.NotifyMethodExecutingEvent != null)
                {
                    support.NotifyMethodExecutingEvent(false);
                }
            }
        }

        /// <summary>Shows a step and waits for Next (true) or Abort (false); false too when the session ends.</summary>
        bool ShowMethodStep(ISDCMethodSupport support, MethodCall call)
        {
            call.Answer = null;
            support.ShowMethodsDataSyncEvent(call.Handle, call.Handle, call.Handle);
            while (call.Answer == null && !isQuit)
            {
                Thread.Sleep(100);
            }
            return call.Answer == true;
        }

        internal void Register(DDVariable variable, SDCDrawBase drawn)
        {
            lock (drawnVariables)
            {
                List<SDCDrawBase> list;
                if (!drawnVariables.TryGetValue(variable, out list))
                {
                    list = new List<SDCDrawBase>();
                    drawnVariables[variable] = list;
                }
                list.Add(drawn);
            }
        }

        internal void Unregister(DDVariable variable, SDCDrawBase drawn)
        {
            lock (drawnVariables)
            {
                List<SDCDrawBase> list;
                if (drawnVariables.TryGetValue(variable, out list))
                {
                    list.Remove(drawn);
                }
            }
        }

        void RaiseUpdate(DDVariable variable, UpdateType updateType)
        {
            List<SDCDrawBase> list;
            lock (drawnVariables)
            {
                if (!drawnVariables.TryGetValue(variable, out list))
                {
                    return;
                }
                list = new List<SDCDrawBase>(list);
            }
            foreach (SDCDrawBase drawn in list)
            {
                drawn.RaiseUpdate(updateType, (int)variable.SymbolID);
            }
        }
        #endregion

        #region Communication
        static bool IsWarning(int responseCode)
        {
            return responseCode == 8 || responseCode == 14 || (responseCode >= 24 && responseCode <= 27) || responseCode == 30 || responseCode == 31 || (responseCode >= 96 && responseCode <= 111);
        }

        static string ResponseCodeText(byte command, int responseCode)
        {
            switch (responseCode)
            {
                case 2: return "Invalid selection";
                case 3: return "Passed parameter too large";
                case 4: return "Passed parameter too small";
                case 5: return "Too few data bytes received";
                case 6: return "Device-specific command error";
                case 7: return "In write protect mode";
                case 9: return command == 35 ? "Lower range value too high" : "Error 9";
                case 10: return command == 35 ? "Lower range value too low" : "Error 10";
                case 11: return command == 35 ? "Upper range value too high" : "Error 11";
                case 12: return command == 35 ? "Upper range value too low" : "Error 12";
                case 13: return command == 35 ? "Upper and lower range values out of limits" : "Error 13";
                case 16: return "Access restricted";
                case 32: return "Busy";
                case 64: return "Command not implemented";
            }
            return string.Format("Response code {0}", responseCode);
        }

        static string CommStatusText(int status)
        {
            List<string> texts = new List<string>();
            if ((status & 0x40) != 0) texts.Add("Vertical parity error");
            if ((status & 0x20) != 0) texts.Add("Overrun error");
            if ((status & 0x10) != 0) texts.Add("Framing error");
            if ((status & 0x08) != 0) texts.Add("Longitudinal parity error");
            if ((status & 0x02) != 0) texts.Add("Buffer overflow");
            return "Communication error: " + string.Join(", ", texts.ToArray());
        }

        static string DeviceStatusText(byte status)
        {
            List<string> texts = new List<string>();
            if ((status & 0x80) != 0) texts.Add("Field device malfunction");
            if ((status & 0x08) != 0) texts.Add("Loop current fixed");
            if ((status & 0x04) != 0) texts.Add("Loop current saturated");
            if ((status & 0x02) != 0) texts.Add("Non-primary variable out of limits");
            if ((status & 0x01) != 0) texts.Add("Primary variable out of limits");
            return string.Join(Environment.NewLine, texts.ToArray());
        }

        /// <summary>One command through the host's communication support, with its retries and the host's notifications.</summary>
        internal RETURNCODE Transact(byte command, byte[] request, out byte[] reply)
        {
            reply = null;
            ISDCCommunicationSupport comm = CommunicationSupport;
            if (comm == null)
            {
                return RETURNCODE.ERROR;
            }
            lock (commLock)
            {
                for (int attempt = 0; ; attempt++)
                {
                    byte status;
                    int code = comm.SendCommand(DeviceIdentity, command, request, out status, out reply);
                    if (code < 0)
                    {
                        int retries = comm.HandleCommRetrySyncEvent != null ? comm.HandleCommRetrySyncEvent(command) : 0;
                        if (attempt < retries)
                        {
                            continue;
                        }
                        Log(0x200, string.Format("No response to command {0}", command));
                        if (comm.NotifyHostNoResponseSyncEvent != null)
                        {
                            comm.NotifyHostNoResponseSyncEvent(code);
                        }
                        return RETURNCODE.NO_RESPONSE;
                    }
                    if ((code & 0x80) != 0)
                    {
                        StandardCommStatus = (byte)code;
                        NotifyText(comm.NotifyCommErrorResponseCodeSyncEvent == null ? null : new Action<IntPtr>(comm.NotifyCommErrorResponseCodeSyncEvent), CommStatusText(code));
                        return RETURNCODE.DEVICE_ERROR;
                    }
                    StandardCommStatus = 0;
                    DeviceStatus = status;
                    CheckDeviceStatus(comm, status);
                    if (code != 0 && !IsWarning(code))
                    {
                        Log(0x200, string.Format("Command {0}: {1}", command, ResponseCodeText(command, code)));
                        NotifyText(comm.NotifyErrorResponseCodeSyncEvent == null ? null : new Action<IntPtr>(comm.NotifyErrorResponseCodeSyncEvent), ResponseCodeText(command, code));
                        return RETURNCODE.DEVICE_ERROR;
                    }
                    return RETURNCODE.OK;
                }
            }
        }

        void CheckDeviceStatus(ISDCCommunicationSupport comm, byte status)
        {
            if ((status & AbnormalDeviceStatusMask) == 0 || comm.NotifyUIAbnormalDeviceStatusSyncEvent == null)
            {
                return;
            }
            if (ignoreDeviceStatusCount > 0)
            {
                ignoreDeviceStatusCount--;
                return;
            }
            bool isIgnore = false;
            uint ignoreCount = 0;
            IntPtr text = Marshal.StringToHGlobalUni(DeviceStatusText(status));
            try
            {
                comm.NotifyUIAbnormalDeviceStatusSyncEvent(text, ref isIgnore, ref ignoreCount);
            }
            finally
            {
                Marshal.FreeHGlobal(text);
            }
            ignoreDeviceStatusCount = isIgnore ? ignoreCount : 0;
        }

        static void NotifyText(Action<IntPtr> handler, string text)
        {
            if (handler == null)
            {
                return;
            }
            IntPtr pointer = Marshal.StringToHGlobalUni(text);
            try
            {
                handler(pointer);
            }
            finally
            {
                Marshal.FreeHGlobal(pointer);
            }
        }

        void Log(int channel, string text)
        {
            ISDCLogSupport log = LogSupport;
            if (log == null || log.GeneralLogEvent == null || (GetPermittedLog() & channel) == 0)
            {
                return;
            }
            IntPtr pointer = Marshal.StringToHGlobalUni(text);
            try
            {
                log.GeneralLogEvent(channel, pointer, IntPtr.Zero);
            }
            finally
            {
                Marshal.FreeHGlobal(pointer);
            }
        }
        #endregion

        /// <summary>Ends the session: stops the threads and forgets the device; SDCInstance then makes a new one.</summary>
        public void Dispose()
        {
            isQuit = true;
            isPaused = true;
            isCommEnabled = false;
            SDCModuleOperatingInfo = null;
            if (updateThread != null && updateThread.IsAlive)
            {
                updateThread.Join((int)Math.Max(WaitSDCModuleCloseTimeInMS, (uint)updatePeriod * 2));
            }
            if (LogSupport != null)
            {
                LogSupport.LogExit();
            }
            SDCModuleState = SDCModuleOperatingState.Closed;
            lock (syncObject)
            {
                if (instance == this)
                {
                    instance = null;
                }
            }
        }
    }
}
