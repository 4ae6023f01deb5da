/*
 * Protobuf-net contract for persisting instruments. DIInstrument holds the fields every instrument
 * shares, and each subtype adds its own. The ProtoInclude tags tell the serializer which concrete
 * class to rebuild. Conversion runs both ways: a subtype constructor copies from a runtime
 * TInstrument through the base constructor, and ConvertToTInstrument builds the runtime object
 * back. DIInstrumentSurface is the subtype defined here, and it adds a scale interval.
 */
using System;
using ProtoBuf;
using ALVENEX.Documenting.Instruments;
using ALVENEX.Documenting.Types;
using ALVENEX.Documenting.Serialization.DITxFunctions;
using ALVENEX.Documenting.DIErrors;

namespace ALVENEX.Documenting.Serialization.DIInstruments
{
    /// <summary>
    /// Each ProtoInclude number identifies a subtype in the stored data. Existing numbers must stay
    /// paired with their types, and new subtypes need numbers that are unused and that do not
    /// collide with the base's member numbers 1–17.
    /// </summary>
    [ProtoContract]
    [ProtoInclude(100, typeof(DIInstrumentTransmitter))]
    [ProtoInclude(101, typeof(DIInstrumentGauge))]
    [ProtoInclude(102, typeof(DIInstrumentBimetallicThermometer))]
    [ProtoInclude(103, typeof(DIInstrumentDigitGauge))]
    [ProtoInclude(104, typeof(DIInstrumentRTD))]
    [ProtoInclude(105, typeof(DIInstrumentTC))]
    [ProtoInclude(106, typeof(DIInstrumentThermistor))]
    [ProtoInclude(107, typeof(DIInstrumentSurface))]
    [ProtoInclude(108, typeof(DIInstrumentSwitch))]
    [ProtoInclude(109, typeof(DIInstrumentFilledSystemThermometer))]
    [ProtoInclude(110, typeof(DIInstrumentTemperatureController))]
    [ProtoInclude(111, typeof(DIInstrumentThermometersForTransformerWindings))]
    [ProtoInclude(112, typeof(DIIstrumentDoubleContactSwitch))]
    [ProtoInclude(113, typeof(DIInstrumentRTDDialGauge))]
    public abstract class DIInstrument
    {
        private Guid _id;
        /// <summary>
        /// Name, SN, Location and Owner start as empty strings; Note and Accuracy start as null.
        /// </summary>
        private string _name = string.Empty;
        private string _sn = string.Empty;
        private string _location = string.Empty;
        private string _owner = string.Empty;
        private string _note;
        private InstrumentCategory _category;
        private DIRange _inputInfo;
        private DIRange _outputInfo;
        private DIXferFunction _xferFunction;
        private string _accuracy;
        private DITErrorDataInfo _errorDataInfo;
        private DateTime _createTime;
        private DateTime _updateTime;
        private bool _isExecuted = false;
        private CreationFlag _creationFlag;
        /// <summary>
        /// The resolution defaults to 0.1 unless it is copied from an instrument or read from
        /// stored data.
        /// </summary>
        private double _resolution = 0.1;

        /// <summary>
        /// Member numbers identify each field in stored data, so renumbering makes existing data
        /// unreadable. IsRequired makes protobuf-net write the value even when it equals the
        /// default.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public Guid Id { get => _id; set => _id = value; }
        [ProtoMember(2)]
        public string Name { get => _name; set => _name = value; }
        [ProtoMember(3)]
        public string SN { get => _sn == null ? string.Empty : _sn; set => _sn = value; }
        [ProtoMember(4)]
        public string Location { get => _location; set => _location = value; }
        [ProtoMember(5)]
        public string Owner { get => _owner; set => _owner = value; }
        [ProtoMember(6)]
        public string Note { get => _note; set => _note = value; }
        [ProtoMember(7, IsRequired = true)]
        public InstrumentCategory Category { get => _category; set => _category = value; }
        [ProtoMember(8)]
        public DIRange InputInfo { get => _inputInfo; set => _inputInfo = value; }
        [ProtoMember(9)]
        public DIRange OutputInfo { get => _outputInfo; set => _outputInfo = value; }
        [ProtoMember(10, IsRequired = true)]
        public DIXferFunction XferFunction { get => _xferFunction; set => _xferFunction = value; }
        [ProtoMember(11)]
        public string Accuracy { get => _accuracy; set => _accuracy = value; }
        [ProtoMember(12)]
        public DITErrorDataInfo ErrorDataInfo { get => _errorDataInfo; set => _errorDataInfo = value; }
        [ProtoMember(13, IsRequired = true)]
        public DateTime CreateTime { get => _createTime; set => _createTime = value; }
        [ProtoMember(14, IsRequired = true)]
        public DateTime UpdateTime { get => _updateTime; set => _updateTime = value; }
        [ProtoMember(15)]
        public bool IsExecuted { get => _isExecuted; set => _isExecuted = value; }
        [ProtoMember(16, IsRequired = true)]
        public CreationFlag CreationFlag { get => _creationFlag; set => _creationFlag = value; }
        [ProtoMember(17, IsRequired = true)]
        public double Resolution { get => _resolution; set => _resolution = value; }

        /// <summary>
        /// protobuf-net creates instances through this parameterless constructor and then assigns
        /// the members.
        /// </summary>
        public DIInstrument()
        {

        }

        /// <summary>
        /// Copies every shared field from the runtime instrument. The error data is read through
        /// instrument.ErrorInfo, so that object must not be null.
        /// </summary>
        public DIInstrument(TInstrument instrument)
        {
            Id = instrument.Id;
            Name = instrument.Name;
            SN = instrument.SN;
            Location = instrument.Location;
            Owner = instrument.Owner;
            Note = instrument.Note;
            Category = instrument.Category;
            InputInfo = instrument.InputInfo;
            OutputInfo = instrument.OutputInfo;
            XferFunction = instrument.XferFunction;
            Accuracy = instrument.Accuracy;
            ErrorDataInfo = instrument.ErrorInfo.ErrorDataInfo;
            CreateTime = instrument.CreateTime;
            UpdateTime = instrument.UpdateTime;
            IsExecuted = instrument.IsExecuted;
            CreationFlag = instrument.CreationFlag;
            Resolution = instrument.Resolution;
        }

        /// <summary>
        /// Each subtype rebuilds its own runtime instrument type from the stored fields.
        /// </summary>
        public abstract TInstrument ConvertToTInstrument();
    }

    /// <summary>
    /// Member numbers inside a subtype belong to that subtype's own message, so number 1 here does
    /// not clash with the base's Id.
    /// </summary>
    [ProtoContract]
    public class DIInstrumentSurface : DIInstrument
    {
        /// <summary>
        /// The scale interval defaults to 1 when it is not copied or read.
        /// </summary>
        private double _scaleInterval = 1;

        [ProtoMember(1, IsRequired = true)]
        public double ScaleInterval { get => _scaleInterval; set => _scaleInterval = value; }

        public DIInstrumentSurface()
        {

        }

        public DIInstrumentSurface(SurfaceInstrument instrument) : base(instrument)
        {
            ScaleInterval = instrument.ScaleInterval;
        }

        public override TInstrument ConvertToTInstrument()
        {
            // Hands the whole stored object to the SurfaceInstrument constructor, which rebuilds
            // the runtime object from it.
            return new SurfaceInstrument(this);
        }
    }
}
