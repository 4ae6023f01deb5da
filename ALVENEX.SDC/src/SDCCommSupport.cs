using System;
using ALVENEX.FieldBus.HART;
using ALVENEX.Module.Electric;
using SDCModule;
using SDCModule.SDCSupportModule;

namespace ALVENEX.SDC
{
    /// <summary>
    /// The link SDCModule talks to the HART device through: the HART master on the electrical board's modem
    /// line (channel A in HART mode).
    /// </summary>
    public class SDCCommSupport : ISDCCommunicationSupport
    {
        public HandleCommRetrySyncEventHandler HandleCommRetrySyncEvent { get; set; }
        public NotifyCommErrorResponseCodeSyncEventHandler NotifyCommErrorResponseCodeSyncEvent { get; set; }
        public NotifyErrorResponseCodeSyncEventHandler NotifyErrorResponseCodeSyncEvent { get; set; }
        public NotifyHostNoResponseSyncEventHandler NotifyHostNoResponseSyncEvent { get; set; }
        public NotifyUIAbnormalDeviceStatusSyncEventHandler NotifyUIAbnormalDeviceStatusSyncEvent { get; set; }

        /// <summary>
        /// Sends the command at the device's long address once it is identified, else at its polling
        /// address; -1 when no reply comes.
        /// </summary>
        public int SendCommand(DeviceIdentity device, byte command, byte[] requestData, out byte deviceStatus, out byte[] replyData)
        {
            deviceStatus = 0;
            replyData = null;
            HartFrame request = device.IsIdentified
                ? HartFrame.Request(device.LongAddress, command, requestData)
                : HartFrame.Request(device.PollingAddress, command, requestData);
            HartFrame reply;
            ElectricalChannel.CHA_HART.HART.Transact(request, out reply);
            if (reply == null)
            {
                return -1;
            }
            deviceStatus = reply.DeviceStatus;
            replyData = reply.Payload;
            return reply.ResponseCode;
        }
    }
}
