/*
 * Models a filled-system thermometer instrument that has a contact count, two contact values each
 * with lower and upper bounds, and a scale interval. It is built either from explicit values or
 * from a DIInstrumentFilledSystemThermometer. In both paths the contact settings are stored first.
 * Then, if ErrorInfo exists, its tolerance set is replaced by one derived from the maximum
 * tolerance. Edit copies the same settings from another instance, and ConverToDIInstrument turns
 * the object back into its DI form. Contact and indication tests are reported as supported only
 * when the contact count is positive.
 */
using SelreFen.Application.Core;
using ALVENEX.Documenting.Serialization.DIInstruments;
using ALVENEX.Documenting.Types;
using ALVENEX.Documenting.Errors;
using ALVENEX.Documenting.TxFunctions;
using System;

namespace ALVENEX.Documenting.Instruments
{
    public class FilledSystemThermometerInstrument : TInstrument
    {
        /// <summary>
        /// The same outputInfo range is passed for both range arguments of the base, and on both
        /// sides of a linear TStandardXferFunction. The caller therefore supplies only one range.
        /// </summary>
        public FilledSystemThermometerInstrument(
            InstrumentCategory category,
            string name,
            string sn,
            string location,
            string owner,
            string note,
            CreationFlag creationFlag,
            TRange outputInfo,
            string accuracy,
            TErrorDataInfo errorDataInfo,
            DateTime createTime,
            DateTime updateTime,
            int contactCount,
            double firstContact,
            double firstContactLower,
            double firstContactUpper,
            double secondContact,
            double secondContactLower,
            double secondContactUpper,
            double scaleInterval,
            double resolution)
            : base(category, name,sn, location, owner, note,
            creationFlag, outputInfo, outputInfo,  new TStandardXferFunction(XferFunType.Linear,
            outputInfo,outputInfo), accuracy, errorDataInfo, createTime, updateTime, resolution)
        {
            ContactCount = contactCount;
            FirstContact = firstContact;
            FirstContactLower = firstContactLower;
            FirstContactUpper = firstContactUpper;
            SecondContact = secondContact;
            SecondContactLower = secondContactLower;
            SecondContactUpper = secondContactUpper;
            ScaleInterval = scaleInterval;
            // ErrorInfo is set up by the base constructor. When it is null, no tolerances are
            // written. Otherwise the tolerances come from the override below rather than from
            // whatever errorDataInfo held.
            if (ErrorInfo != null)
                ErrorInfo.ErrorDataInfo.ErrorTolerances = GetAllTErrorTolerances(ErrorInfo.MaxTolerance);

        }

        internal FilledSystemThermometerInstrument(DIInstrumentFilledSystemThermometer diInstrument)
            : base(diInstrument)
        {
            ContactCount = diInstrument.ContactCount;
            FirstContact = diInstrument.FirstContact;
            SecondContact = diInstrument.SecondContact;
            ScaleInterval = diInstrument.ScaleInterval;
            FirstContactLower = diInstrument.FirstContactLower;
            FirstContactUpper = diInstrument.FirstContactUpper;
            SecondContactLower = diInstrument.SecondContactLower;
            SecondContactUpper = diInstrument.SecondContactUpper;
            // The DI path ends the same way as the public constructor. A deserialized instrument
            // therefore always gets tolerances recomputed from MaxTolerance, not the stored ones.
            if (ErrorInfo != null)
                ErrorInfo.ErrorDataInfo.ErrorTolerances = GetAllTErrorTolerances(ErrorInfo.MaxTolerance);

        }

        private double _firstContact;
        private double _secondContact;
        private double _firstContactLower;
        private double _firstContactUpper;
        private double _secondContactLower;
        private double _secondContactUpper;
        /// <summary>
        /// Defaults: a scale interval of 1, and zero contacts, which makes
        /// IsSupportContactAndIndicationTest return false until ContactCount is set.
        /// </summary>
        private double _scaleInterval = 1;
        private int _contactCount = 0;

        public double ScaleInterval
        {
            get { return _scaleInterval; }
            set { _scaleInterval = value; }
        }

        public int ContactCount
        {
            get { return _contactCount; }
            set { _contactCount = value; }
        }
        public double FirstContact
        {
            get { return _firstContact; }
            set { _firstContact = value; }
        }
        public double SecondContact
        {
            get { return _secondContact; }
            set { _secondContact = value; }
        }
        public double FirstContactLower
        {
            get { return _firstContactLower; }
            set { _firstContactLower = value; }
        }
        public double FirstContactUpper
        {
            get { return _firstContactUpper; }
            set { _firstContactUpper = value; }
        }
        public double SecondContactLower
        {
            get { return _secondContactLower; }
            set { _secondContactLower = value; }
        }
        public double SecondContactUpper
        {
            get { return _secondContactUpper; }
            set { _secondContactUpper = value; }
        }

        /// <summary>
        /// Used by the base serialization path; the DI object is built from this instance's current
        /// property values.
        /// </summary>
        protected override DIInstrument ConverToDIInstrument()
        {
            return new DIInstrumentFilledSystemThermometer(this);
        }

        /// <summary>
        /// Hiệu chỉnh lại thông tin
        /// </summary>
        /// <param name="srcInstrument"></param>
        public override void Edit(TInstrument srcInstrument)
        {
            // When srcInstrument is not a FilledSystemThermometerInstrument, the cast yields null
            // and nothing is changed, not even the fields handled by base.Edit.
            FilledSystemThermometerInstrument pressureModuleInstrument = srcInstrument as FilledSystemThermometerInstrument;
            if (pressureModuleInstrument != null)
            {
                // Base fields are copied first, then the contact and scale settings. The
                // tolerances are not recomputed here.
                base.Edit(srcInstrument);
                ContactCount = pressureModuleInstrument.ContactCount;
                FirstContact = pressureModuleInstrument.FirstContact;
                SecondContact = pressureModuleInstrument.SecondContact;
                ScaleInterval = pressureModuleInstrument.ScaleInterval;
                FirstContactLower = pressureModuleInstrument.FirstContactLower;
                FirstContactUpper = pressureModuleInstrument.FirstContactUpper;
                SecondContactLower = pressureModuleInstrument.SecondContactLower;
                SecondContactUpper = pressureModuleInstrument.SecondContactUpper;


            }

        }

        #region Sai số
        /// <summary>
        /// Every tolerance is a fixed multiple of maxTolerance. For example, a maxTolerance of 2
        /// gives an indication and hysteresis tolerance of 2, repeatability 1, setpoint 3, a
        /// deadband from -3 to 3, and deadband repeatability 1.
        /// </summary>
        public override TErrorTolerances GetAllTErrorTolerances(TValue maxTolerance)
        {
            return new TErrorTolerances()
            {
                MaxIndicationTolerance = maxTolerance,
                HysteresisTolerance = maxTolerance,
                RepeatabilityTolerance = 0.5 * maxTolerance,
                SetpointTolerance = 1.5 * maxTolerance,
                DeadbandToleranceLow = -1.5 * maxTolerance,
                DeadbandToleranceHigh = 1.5 * maxTolerance,
                DeadbandRepeatabilityTolerance = 0.5 * maxTolerance
            };
        }
        #endregion
        /// <summary>
        /// Shared list of five accuracy values, ascending from 1.0 to 4.0.
        /// </summary>
        public static readonly double[] AccuracyArray = { 1.0, 1.5, 2.0, 2.5, 4.0 };
        public override bool IsSupportContactAndIndicationTest()
        {
            // Any ContactCount of zero or less, including the default 0, means the test is not
            // supported.
            if (ContactCount > 0)
                return true;
            else
                return false;
        }

    }
}
