// Stands in for the types of the SDCModule SDK that the host program and the engine pass between them: the
// device identity, the callbacks, and the support interfaces (communication, log, method UI) the program
// implements and hands to the engine.
using System;

namespace SDCModule
{
    public delegate void NotifyUIUpdateAsyncEventHandler(uint messageID, uint changedItem);
    public delegate void SystemSleepEventHandler(int sleepTimeInMS);
    public delegate void SDCModuleOperatingInfoEventHandler(uint errorCode, uint warningCode, uint progress, ref bool isUserCancel, SDCModuleOperatingState state);
    public delegate bool SDCControlUpdateEventHandler(UpdateType updateType, int symbolID);
    public delegate void SDCControlDeleteElementEventHandler(uint symbolID);
    public delegate void SDCContainerRebuildEventHandler();

    /// <summary>
    /// The HART device the session is for: its polling address, and once command 0 has answered, its
    /// expanded device type, revisions and device ID (which make its long address).
    /// </summary>
    public struct DeviceIdentity
    {
        public byte PollingAddress;
        public ushort ExpandedDeviceType;
        public byte UniversalRevision;
        public byte DeviceRevision;
        public uint DeviceID;
        public bool IsSet;

        public DeviceIdentity(byte pollingAddress)
        {
            PollingAddress = pollingAddress;
            ExpandedDeviceType = 0;
            UniversalRevision = 0;
            DeviceRevision = 0;
            DeviceID = 0;
            IsSet = true;
        }

        /// <summary>True once command 0 has given the device type and ID.</summary>
        public bool IsIdentified
        {
            get { return ExpandedDeviceType != 0 || DeviceID != 0; }
        }

        /// <summary>The 5-byte unique address: expanded device type (top 2 bits cleared) and device ID.</summary>
        public byte[] LongAddress
        {
            get
            {
                return new byte[] { (byte)((ExpandedDeviceType >> 8) & 0x3F), (byte)ExpandedDeviceType, (byte)(DeviceID >> 16), (byte)(DeviceID >> 8), (byte)DeviceID };
            }
        }

        public void clear()
        {
            this = new DeviceIdentity();
        }

        public bool isEmpty()
        {
            return !IsSet;
        }
    }

    /// <summary>The history of the menus an item is filled under.</summary>
    public class menuHist
    {
        public menuItemDrawingStyles parentStyle;
    }

    /// <summary>One value of an enumerated or bit-enumerated variable.</summary>
    public class EnumData
    {
        public uint EnumValue;
        public string DescriptionString;
        public string HelpString;

        public EnumData(uint value, string description, string help)
        {
            EnumValue = value;
            DescriptionString = description;
            HelpString = help;
        }
    }
}

namespace SDCModule.SDCSupportModule
{
    public delegate int HandleCommRetrySyncEventHandler(byte commandID);
    public delegate void NotifyCommErrorResponseCodeSyncEventHandler(IntPtr descriptionString);
    public delegate void NotifyErrorResponseCodeSyncEventHandler(IntPtr descriptionString);
    public delegate void NotifyHostNoResponseSyncEventHandler(int statusCode);
    public delegate void NotifyUIAbnormalDeviceStatusSyncEventHandler(IntPtr descriptString, ref bool isIgnoreDeviceStatus, ref uint ignoreCount);
    public delegate int GeneralLogEventHandler(int channel, IntPtr generalStringPtr, IntPtr specialStringPtr);
    public delegate void CloseMethodDialogSyncEventHandler(IntPtr currentMethodCall);
    public delegate void VariableChangeWarningSyncEventHandler();
    public delegate RETURNCODE ConstructMethodDialogSyncEventHandler(IntPtr currentMethodCall);
    public delegate RETURNCODE ConstructMethodMenuSyncEventHandler(IntPtr currentMethodCall, IntPtr showData, IntPtr userInputData);
    public delegate void ShowMethodsDataSyncEventHandler(IntPtr currentMethodCall, IntPtr showData, IntPtr userInputData);
    public delegate int GetUIImageSizeSyncEventHandler(IntPtr image, ref int width, ref int height);
    public delegate int GetUIStringSizeSyncEventHandler(IntPtr text, ref int width, ref int height);
    public delegate void NotifyMethodExecutingEventHandler(bool isShowNotifyForm);

    /// <summary>
    /// The host's link to the field device. The engine sends every HART command through SendCommand and
    /// reports through the callbacks.
    /// </summary>
    public interface ISDCCommunicationSupport
    {
        HandleCommRetrySyncEventHandler HandleCommRetrySyncEvent { get; set; }
        NotifyCommErrorResponseCodeSyncEventHandler NotifyCommErrorResponseCodeSyncEvent { get; set; }
        NotifyErrorResponseCodeSyncEventHandler NotifyErrorResponseCodeSyncEvent { get; set; }
        NotifyHostNoResponseSyncEventHandler NotifyHostNoResponseSyncEvent { get; set; }
        NotifyUIAbnormalDeviceStatusSyncEventHandler NotifyUIAbnormalDeviceStatusSyncEvent { get; set; }

        /// <summary>
        /// Sends a HART command to the device (at its long address once identified, else at its polling
        /// address) and gives the reply's data bytes after the two status bytes. Returns the reply's
        /// response code, with bit 0x80 set for a communication error the device reported, or -1 when
        /// no reply came.
        /// </summary>
        int SendCommand(DeviceIdentity device, byte command, byte[] requestData, out byte deviceStatus, out byte[] replyData);
    }

    /// <summary>The host's log; channel bits: 16 status line, 32 error box, 256 debug (0x100 info, 0x200 error).</summary>
    public interface ISDCLogSupport
    {
        GeneralLogEventHandler GeneralLogEvent { get; set; }
        void LogSetup();
        void LogExit();
        void GeneralLog(int channel, string logString);
    }

    /// <summary>The host's method UI: the engine calls these while a method runs.</summary>
    public interface ISDCMethodSupport
    {
        CloseMethodDialogSyncEventHandler CloseMethodDialogSyncEvent { get; set; }
        VariableChangeWarningSyncEventHandler VariableChangeWarningSyncEvent { get; set; }
        ConstructMethodDialogSyncEventHandler ConstructMethodDialogSyncEvent { get; set; }
        ConstructMethodMenuSyncEventHandler ConstructMethodMenuSyncEvent { get; set; }
        ShowMethodsDataSyncEventHandler ShowMethodsDataSyncEvent { get; set; }
        GetUIImageSizeSyncEventHandler GetUIImageSizeSyncEvent { get; set; }
        GetUIStringSizeSyncEventHandler GetUIStringSizeSyncEvent { get; set; }
        NotifyMethodExecutingEventHandler NotifyMethodExecutingEvent { get; set; }
    }
}
