/*
 * Gathers a snapshot of the controller, the external reference and the electrical channels into a
 * protobuf-serializable object. InitialData fills every field from the module singletons in one
 * pass and rebuilds Channels. It adds only channels whose item maps to a known type, and GetStatus
 * classifies each reading the same way for the controller and for the channels.
 */
namespace ALVENEX.CloudClient.LinkToServer
{
    using System;
    using System.Collections.Generic;
    using ALVENEX.Module.Controller;
    using ALVENEX.Module.Electric;
    using ProtoBuf;

    /// <summary>
    /// The live data the device uploads to the cloud server (and returns for DATA:LIVe?): the controller's
    /// state, target and reading, its reference and setpoint limits, and the reading of each electrical
    /// channel in use. InitialData reads them afresh from the modules.
    /// </summary>
    [ProtoContract]
    public class LiveData
    {
        /// <summary>
        /// Version of the set of fields, for the server to know what the device supports.
        /// </summary>
        public const string FeatureVersion = "1.0";

        /// <summary>
        /// Protobuf field numbers identify each member on the wire, so existing numbers must not be
        /// changed or reused once data has been exchanged.
        /// </summary>
        [ProtoMember(1)]
        public string Version { get; set; }

        /// <summary>
        /// Milliseconds since 1970-01-01 UTC when the data was read.
        /// </summary>
        [ProtoMember(2)]
        public long TimeStamp { get; set; }

        /// <summary>
        /// Carries the controller status enum as its integer value, so reordering that enum changes
        /// what is sent.
        /// </summary>
        [ProtoMember(3)]
        public int ControlStatus { get; set; }

        [ProtoMember(4)]
        public double TargetValue { get; set; }

        [ProtoMember(5)]
        public double Temperature { get; set; }

        [ProtoMember(6)]
        public ValueStatus TemperatureStatus { get; set; }

        [ProtoMember(7)]
        public string Unit { get; set; }

        [ProtoMember(8)]
        public bool IsStabled { get; set; }

        /// <summary>
        /// Carries the controller's TempReference as an integer in the same way.
        /// </summary>
        [ProtoMember(9)]
        public int Reference { get; set; }

        [ProtoMember(10)]
        public double SetpointLower { get; set; }

        [ProtoMember(11)]
        public double SetpointUpper { get; set; }

        [ProtoMember(12)]
        public bool IsExtRefOnline { get; set; }

        [ProtoMember(13)]
        public double ExtRefTemperature { get; set; }

        [ProtoMember(14)]
        public List<ChannelData> Channels { get; set; }

        public void InitialData()
        {
            Controller controller = Controller.Entity;
            this.Version = FeatureVersion;
            // The subtraction ignores DateTime.Kind and gives UTC milliseconds since the epoch,
            // truncated to a whole number.
            this.TimeStamp = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalMilliseconds;
            this.ControlStatus = (int)controller.Status;
            this.TargetValue = controller.TargetValue;
            this.Temperature = controller.PV;
            this.TemperatureStatus = GetStatus(controller.PV, controller.IsPVOverRange);
            this.Unit = controller.UnitName;
            this.IsStabled = controller.IsStabled;
            this.Reference = (int)controller.TempReference;
            this.SetpointLower = controller.SetpointLower;
            this.SetpointUpper = controller.SetpointUpper;
            this.IsExtRefOnline = ExternalReferenceChannel.Entity.IsOnline;
            // Read whether or not the reference is online, so readers should check IsExtRefOnline
            // first.
            this.ExtRefTemperature = ExternalReferenceChannel.Entity.PV;

            // A fresh list is built on every call, so repeated calls never duplicate channels; the
            // list stays empty when Electricity.Enabled is false.
            this.Channels = new List<ChannelData>();
            if (Electricity.Enabled)
            {
                this.AddChannel("CH1", Electricity.Entity.CHA);
                this.AddChannel("CH2", Electricity.Entity.CHB);
                this.AddChannel("REF", Electricity.Entity.CHRef);
            }
        }

        private void AddChannel(string name, ElectricalChannel ch)
        {
            ChannelType type = GetChannelType(ch.Item);
            // Channels whose item maps to ChannelType.None are left out rather than sent.
            if (type == ChannelType.None)
                return;
            this.Channels.Add(new ChannelData()
            {
                Name = name,
                Type = type,
                Value = ch.PV,
                Unit = ch.UnitName,
                Status = GetStatus(ch.PV, ch.IsPVOverRange)
            });
        }

        private static ChannelType GetChannelType(ElectricalChannelItem item)
        {
            switch (item)
            {
                // All resistance items, including the reference, are reported as RTD; further
                // down, V and mV both map to V.
                case ElectricalChannelItem.R400:
                case ElectricalChannelItem.R4k:
                case ElectricalChannelItem.RTD:
                case ElectricalChannelItem.Ref:
                    return ChannelType.RTD;
                case ElectricalChannelItem.TC:
                    return ChannelType.TC;
                case ElectricalChannelItem.mA:
                    return ChannelType.mA;
                case ElectricalChannelItem.V:
                case ElectricalChannelItem.mV:
                    return ChannelType.V;
                case ElectricalChannelItem.Switch:
                    return ChannelType.Switch;
                case ElectricalChannelItem.HART:
                    return ChannelType.Hart;
                default:
                    return ChannelType.None;
            }
        }

        private static ValueStatus GetStatus(double value, bool overRange)
        {
            // A NaN or infinite value is reported as OverAndNaN even when the over-range flag is
            // clear; the flag is checked only for finite values.
            if (double.IsNaN(value) || double.IsInfinity(value))
                return ValueStatus.OverAndNaN;
            return overRange ? ValueStatus.OverRange : ValueStatus.Normal;
        }
    }
}
