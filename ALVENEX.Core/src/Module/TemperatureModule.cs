/*
 * Represents a temperature device at one bus address that is reached over an ASCII protocol and
 * acts as its own single channel. Every query builds an AsciiCommand with the module address and
 * runs it through the dispatcher. A null or non-normal AsciiResponse counts as failure: the method
 * returns false and leaves its outputs at their empty or NaN defaults. Setting ModuleStatus to
 * Offline clears the serial number and temperature unit, and IModule.IsOnline is true only in the
 * Online state.
 */
using System;
using SelreFen.Application.Core;
using SelreFen.Comm.Dispatcher;
using SelreFen.Protocols.Ascii;

namespace ALVENEX.Core.Module
{
    public class TemperatureModule : TemperatureChannel, IModule
    {
        private IDispatcher dispatcher = null;
        private byte address = 0;
        private string sn = string.Empty;
        private iVersion swVersion = new iVersion();
        private iVersion hwVersion = new iVersion();
        private ModuleStatus moduleStatus = ModuleStatus.None;

        public IDispatcher Dispatcher
        {
            get { return dispatcher; }
        }

        public byte Address
        {
            get { return address; }
            set { address = value; }
        }

        public string SN
        {
            get { return sn; }
            private set { sn = value; }
        }

        public virtual iVersion SWVersion
        {
            get { return swVersion; }
            private set { swVersion = value; }
        }

        public virtual iVersion HWVersion
        {
            get { return hwVersion; }
            private set { hwVersion = value; }
        }

        public ModuleStatus ModuleStatus
        {
            get { return moduleStatus; }
            protected set
            {
                moduleStatus = value;
                // Only Offline has an extra effect; Online and every other state just store the
                // value.
                if (moduleStatus == ModuleStatus.Offline || moduleStatus == ModuleStatus.Online)
                {
                    if (moduleStatus == ModuleStatus.Offline)
                    {
                        // Clears cached identity so a module that dropped off shows no stale
                        // values; SN reads as empty until it is set again.
                        TemperatureUnit = null;
                        sn = string.Empty;
                    }
                }
            }
        }

        bool IModule.IsOnline
        {
            get { return ModuleStatus == ModuleStatus.Online; }
        }

        public IChannel[] Channels
        {
            get
            {
                // A new one-element array holding this instance is built on each read, because the
                // module is itself the channel.
                return new IChannel[] { this };
            }
        }

        /// <summary>
        /// The base constructor arguments are fixed values passed straight to TemperatureChannel.
        /// </summary>
        public TemperatureModule(IDispatcher dispatcher, byte address)
            : base(new Guid("{00000000-00C8-0001-0000-000000000000}"),"TM", 32767, 0, 0, 0, 0, 5, 5, 5, 2)
        {
            this.dispatcher = dispatcher;
            this.address = address;
        }

        public bool ForwardCommand(string cmd, out string data)
        {
            data = string.Empty;
            // Unlike the fixed queries below, this sends caller-supplied text and passes an
            // AsciiPolicy built with 500. The cast yields null for any non-ASCII response, and the
            // check treats that as failure.
            AsciiResponse rsp = Dispatcher.Execute(new AsciiCommand(Address, cmd), new AsciiPolicy(500)) as AsciiResponse;
            if (!AsciiResponse.IsNullOrNotNormalResponse(rsp))
            {
                data = rsp.Data;
                return true;
            }
            return false;
        }

        public bool ForwardCommand(string cmd, out string data,out string responseData)
        {
            data = string.Empty;
            responseData = string.Empty;
            AsciiResponse rsp = Dispatcher.Execute(new AsciiCommand(Address, cmd), new AsciiPolicy(500)) as AsciiResponse;
            if (!AsciiResponse.IsNullOrNotNormalResponse(rsp))
            {
                data = rsp.Data;
                // Also returns the full response text alongside its data part.
                responseData= rsp.Response;
                return true;
            }
            return false;
        }
        public bool GetFirmwareVersion(out string value)
        {
            value = string.Empty;
            // Uses the Execute overload that takes no policy argument.
            AsciiResponse rsp = Dispatcher.Execute(new AsciiCommand(Address, "R:OVER")) as AsciiResponse;
            if (!AsciiResponse.IsNullOrNotNormalResponse(rsp))
            {
                value = rsp.Data;
                return true;
            }
            return false;
        }

        public bool GetSerialNumber(out string value)
        {
            value = string.Empty;
            // Returns the data of the R:OTYPE reply unparsed.
            AsciiResponse rsp = Dispatcher.Execute(new AsciiCommand(Address, "R:OTYPE")) as AsciiResponse;
            if (!AsciiResponse.IsNullOrNotNormalResponse(rsp))
            {
                value = rsp.Data;
                return true;
            }
            return false;
        }

        public bool ReadPV(out float value, out string unit)
        {
            value = float.NaN;
            unit = string.Empty;
            AsciiResponse rsp = Dispatcher.Execute(new AsciiCommand(Address, "R:MRMD")) as AsciiResponse;
            if (!AsciiResponse.IsNullOrNotNormalResponse(rsp))
            {
                // Data is read as a value and a unit separated by a colon: "23.5:C" gives 23.5 and
                // "C". Any parts after the second are ignored.
                string[] pvs = rsp.Data.Split(':');
                if (pvs.Length < 2)
                    return false;
                // A non-numeric first part leaves value as NaN but still returns true with the
                // unit, so callers must check for NaN.
                if (SelreFen.Conversion.TextConverter.IsNumber(pvs[0]))
                {
                    value = float.Parse(pvs[0]);
                }
                unit = pvs[1];
                return true;
            }
            return false;
        }
    }
}
