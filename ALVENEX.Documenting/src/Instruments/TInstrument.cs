/*
 * Base of all instrument kinds. It holds what every instrument shares and converts implicitly to
 * and from the stored DIInstrument form. Saving calls the subclass's ConverToDIInstrument, and
 * loading calls the stored form's ConvertToTInstrument. Each subclass constructor runs the
 * DIInstrument constructor here first, then copies its own fields. Both constructors build
 * ErrorInfo last, once the ranges and transfer function it takes are set. Edit copies user-changed
 * data from another instance in place.
 */
using System;
using SelreFen.Application.Core;
using ALVENEX.Documenting.Errors;
using ALVENEX.Documenting.Serialization.DIInstruments;
using ALVENEX.Documenting.TxFunctions;
using ALVENEX.Documenting.Types;

namespace ALVENEX.Documenting.Instruments
{
    /// <summary>
    /// An instrument under test as the program works with it: what it is, its ranges, transfer
    /// function and errors. Stored as its DIInstrument counterpart.
    /// </summary>
    public abstract class TInstrument
    {
        private Guid _id;
        /// <summary>
        /// Text fields start as empty strings, but the constructors assign whatever they are given,
        /// null included.
        /// </summary>
        private string _name = string.Empty;
        private string _sn = string.Empty;
        private string _location = string.Empty;
        private string _owner = string.Empty;
        private string _note;
        private InstrumentCategory _category;
        private TRange _inputInfo;
        private TRange _outputInfo;
        private TXferFuncion _xferFunction;
        private string _accuracy;
        private TErrorInfo _errorInfo;
        private DateTime _createTime;
        private DateTime _updateTime;
        private bool _isExecuted;
        private CreationFlag _creationFlag;
        /// <summary>
        /// Both constructors overwrite this default of 0.1.
        /// </summary>
        private double _resolution = 0.1;

        public Guid Id { get { return _id; } set { _id = value; } }
        public string Name { get { return _name; } set { _name = value; } }
        public string SN { get { return _sn; } set { _sn = value; } }
        public string Location { get { return _location; } set { _location = value; } }
        public string Owner { get { return _owner; } set { _owner = value; } }
        public string Note { get { return _note; } set { _note = value; } }
        public InstrumentCategory Category { get { return _category; } set { _category = value; } }
        public TRange InputInfo { get { return _inputInfo; } set { _inputInfo = value; } }
        public TRange OutputInfo { get { return _outputInfo; } set { _outputInfo = value; } }
        public TXferFuncion XferFunction { get { return _xferFunction; } set { _xferFunction = value; } }
        public string Accuracy { get { return _accuracy; } set { _accuracy = value; } }
        public TErrorInfo ErrorInfo { get { return _errorInfo; } set { _errorInfo = value; } }
        public DateTime CreateTime { get { return _createTime; } set { _createTime = value; } }
        public DateTime UpdateTime { get { return _updateTime; } set { _updateTime = value; } }
        public bool IsExecuted { get { return _isExecuted; } set { _isExecuted = value; } }
        public CreationFlag CreationFlag { get { return _creationFlag; } set { _creationFlag = value; } }
        public double Resolution { get { return _resolution; } set { _resolution = value; } }

        protected TInstrument(InstrumentCategory category, string name, string sn, string location, string owner, string note,
            CreationFlag creationFlag, TRange inputInfo, TRange outputInfo, TXferFuncion xferFunction, string accuracy,
            TErrorDataInfo errorDataInfo, DateTime createTime, DateTime updateTime, double resolution)
        {
            // A new instrument gets a fresh Id, whereas the stored-form constructor keeps the
            // stored one.
            Id = Guid.NewGuid();
            Category = category;
            Name = name;
            SN = sn;
            Location = location;
            Owner = owner;
            Note = note;
            // IsExecuted is not a parameter, so an instrument made here starts with it false.
            CreationFlag = creationFlag;
            InputInfo = inputInfo;
            OutputInfo = outputInfo;
            XferFunction = xferFunction;
            Accuracy = accuracy;
            CreateTime = createTime;
            UpdateTime = updateTime;
            Resolution = resolution;
            // ErrorInfo is built last because it takes the ranges and transfer function set above.
            // Without error data, ErrorInfo stays null.
            if (errorDataInfo != null)
                ErrorInfo = new TErrorInfo(errorDataInfo, inputInfo, outputInfo, xferFunction);
        }

        protected TInstrument(DIInstrument diInstrument)
        {
            Id = diInstrument.Id;
            Category = diInstrument.Category;
            Name = diInstrument.Name;
            SN = diInstrument.SN;
            Location = diInstrument.Location;
            Owner = diInstrument.Owner;
            Note = diInstrument.Note;
            CreationFlag = diInstrument.CreationFlag;
            InputInfo = diInstrument.InputInfo;
            OutputInfo = diInstrument.OutputInfo;
            // Only the stored function type is used. A new TStandardXferFunction is built over
            // this instance's ranges, and it is Linear when none was stored. So after loading,
            // XferFunction is always a TStandardXferFunction.
            XferFunction = new TStandardXferFunction(diInstrument.XferFunction == null ? XferFunType.Linear : diInstrument.XferFunction.FunctionType,
                InputInfo, OutputInfo);
            Accuracy = diInstrument.Accuracy;
            CreateTime = diInstrument.CreateTime;
            UpdateTime = diInstrument.UpdateTime;
            IsExecuted = diInstrument.IsExecuted;
            Resolution = diInstrument.Resolution;
            // This must come after the XferFunction line, because ErrorInfo is built over the
            // function created there.
            if (diInstrument.ErrorDataInfo != null)
                ErrorInfo = new TErrorInfo(diInstrument.ErrorDataInfo, InputInfo, OutputInfo, XferFunction);
        }

        /// <summary>
        /// Each subclass builds its own stored form here, and the implicit conversion to
        /// DIInstrument calls it.
        /// </summary>
        protected abstract DIInstrument ConverToDIInstrument();

        /// <summary>
        /// Takes over what the user edited in a copy of this instrument; Id, creation and execution
        /// stay.
        /// </summary>
        public virtual void Edit(TInstrument srcInstrument)
        {
            // Only base fields are copied, so subclass fields such as a scale interval keep their
            // old values. Category, CreationFlag and CreateTime are left as they are too.
            // XferFunction and ErrorInfo are taken as built for the source, not rebuilt over the
            // new ranges.
            Name = srcInstrument.Name;
            SN = srcInstrument.SN;
            Location = srcInstrument.Location;
            Owner = srcInstrument.Owner;
            Note = srcInstrument.Note;
            InputInfo = srcInstrument.InputInfo;
            OutputInfo = srcInstrument.OutputInfo;
            XferFunction = srcInstrument.XferFunction;
            Accuracy = srcInstrument.Accuracy;
            ErrorInfo = srcInstrument.ErrorInfo;
            Resolution = srcInstrument.Resolution;
            UpdateTime = srcInstrument.UpdateTime;
        }

        /// <summary>
        /// The tolerances of the tests of this instrument, all the largest error allowed.
        /// </summary>
        public virtual TErrorTolerances GetAllTErrorTolerances(TValue maxTolerance)
        {
            // Every tolerance gets the same value. For example, a maxTolerance of 0.5 gives 0.5
            // for indication, hysteresis, repeatability, set point and dead band repeatability. It
            // also gives a dead band range of -0.5 to 0.5.
            return new TErrorTolerances()
            {
                MaxIndicationTolerance = maxTolerance,
                HysteresisTolerance = maxTolerance,
                RepeatabilityTolerance = maxTolerance,
                SetpointTolerance = maxTolerance,
                DeadbandToleranceLow = -maxTolerance,
                DeadbandToleranceHigh = maxTolerance,
                DeadbandRepeatabilityTolerance = maxTolerance,
            };
        }

        public virtual bool IsSupportContactAndIndicationTest()
        {
            // The base answer is false, and subclasses can override it.
            return false;
        }

        public static implicit operator DIInstrument(TInstrument instrument)
        {
            // Null maps to null. Otherwise the virtual call dispatches on the runtime type, so
            // each subclass yields its own stored form.
            return instrument == null ? null : instrument.ConverToDIInstrument();
        }

        public static implicit operator TInstrument(DIInstrument diInstrument)
        {
            // Null maps to null; otherwise the stored form's ConvertToTInstrument builds the
            // instance.
            return diInstrument == null ? null : diInstrument.ConvertToTInstrument();
        }
    }
}
